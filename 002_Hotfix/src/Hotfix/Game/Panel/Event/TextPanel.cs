/*
 * Holds a public Text reference; Awake calls InitPanel, whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class TextPanel : MonoBehaviour
    {
        public Text informationtext;
    
        private void Awake()
        {
            InitPanel();
        }
    
        public void InitPanel() {
     
        }
    }
}

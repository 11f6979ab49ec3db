/*
 * Panel that closes itself three seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;
using DG.Tweening;
namespace Hotfix
{
    public class ServiceRatingPanel : MonoBehaviour
    {


        private void Awake()
        {
            
        }
        private void Start()
        {
            // Invoke finds the method by its name string, so renaming Destroy stops the automatic
            // close.
            Invoke("Destroy",3f);
        }
        private void Update()
        {
        }

        public void Destroy()
        {
            IO.panelManager.ClearPanel(PanelType.ServiceRatingPanel);
        }

    }
}

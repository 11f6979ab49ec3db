/*
 * Panel component with a public information Text field; Awake runs InitPanel before the first
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class TextPanel : MonoBehaviour
{

    public Text informationtext;


    void Awake()
    {
        InitPanel();

    }
    public void InitPanel()
    {

    }

}

using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public partial class GuideDialogPanel : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Set up in Awake so children are resolved before outside calls.
        InitPanel();
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}

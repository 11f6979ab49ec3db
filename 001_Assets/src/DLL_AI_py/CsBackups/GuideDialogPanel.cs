using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class GuideDialogPanel : MonoBehaviour
{
    public GuideDialogCommand data;
    public Text information;

    // Use this for initialization
    void Awake()
    {
        InitPanel();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    
    }

    public void InitPanel()
    {
        information=GameUtil.GetChildComponent<Text>(gameObject,"BG","Text");
    }

    public void InitPanel(GuideDialogCommand data)
    {
        this.data = data;

        information.text = data.information;
    }
}

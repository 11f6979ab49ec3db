/*
 * Guide dialog that shows a command's text. InitPanel() must locate the BG/Text label before
 * InitPanel(data) writes the information string into it.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public partial class GuideDialogPanel : MonoBehaviour
{
    public GuideDialogCommand data;
    public Text information;

    void Start()
    {
    }

    public void InitPanel()
    {
        information = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
    }

    public void InitPanel(GuideDialogCommand data)
    {
        this.data = data;
        information.text = data.information;
    }
}

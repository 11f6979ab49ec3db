/*
 * Shows a processing site's name on a follow button. InitBtn() finds the Name text and the
 * button's own Image, and InitBtn(model) binds a ProcessingModel and refreshes the label.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowProcessingBtn : MonoBehaviour
{
    public ProcessingModel processingmodel;
    public Text nametext;
    public Image followimage;

    void Start()
    {
    }

    public void InitBtn()
    {
        nametext = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Name");
        followimage = Hotfix.GameUtil.GetComponent<Image>(gameObject);
    }

    public void InitBtn(ProcessingModel processingmodel)
    {
        this.processingmodel = processingmodel;
        InitRefresh();
    }

    public void InitRefresh()
    {
        // A null or empty name leaves the existing label text unchanged.
        if (!string.IsNullOrEmpty(processingmodel.data.Name))
        {
            nametext.text = processingmodel.data.Name;
        }
    }
}

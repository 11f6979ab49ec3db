/*
 * Shows a building's name on a follow button. InitBtn() finds the Name text and the button's own
 * Image, and InitBtn(model) binds a BuildingModel and refreshes the label.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowBuildingBtn : MonoBehaviour
{
    public BuildingModel buildingmodel;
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

    public void InitBtn(BuildingModel buildingmodel)
    {
        this.buildingmodel = buildingmodel;
        InitRefresh();
    }

    public void InitRefresh()
    {
        // A null or empty name leaves whatever text the label already had.
        if (!string.IsNullOrEmpty(buildingmodel.data.Name))
        {
            nametext.text = buildingmodel.data.Name;
        }
    }
}

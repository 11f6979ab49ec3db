using Model;
using UnityEngine;
using UnityEngine.UI;

public class FollowBuildingBtn : MonoBehaviour
{
    public BuildingModel buildingmodel;
    public Text nametext;
    public Image followimage;

    void Awake()
    {
        InitBtn();
    }

    void Start()
    {
    }

    void Update()
    {
        if (buildingmodel != null)
        {
            if (buildingmodel.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }
            Vector2 screenPos = Camera.main.WorldToScreenPoint(buildingmodel.gameObject.transform.position);
            bool b = RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, screenPos, null, out screenPos);
            if (b)
            {
                screenPos.y += 120f;
                (transform as RectTransform).localPosition = screenPos;
            }
        }
        else
        {
            Destroy(gameObject);
        }
        transform.SetAsFirstSibling();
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
        if (!string.IsNullOrEmpty(buildingmodel.data.Name))
        {
            nametext.text = buildingmodel.data.Name;
        }
    }
}

using Model;
using UnityEngine;
using UnityEngine.UI;

public class FollowProcessingBtn : MonoBehaviour
{
    public ProcessingModel processingmodel;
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
        if (processingmodel != null)
        {
            if (processingmodel.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }
            Vector2 screenPos = Camera.main.WorldToScreenPoint(processingmodel.gameObject.transform.position);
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

    public void InitBtn(ProcessingModel processingmodel)
    {
        this.processingmodel = processingmodel;
        InitRefresh();
    }

    public void InitRefresh()
    {
        if (!string.IsNullOrEmpty(processingmodel.data.Name))
        {
            nametext.text = processingmodel.data.Name;
        }
    }
}

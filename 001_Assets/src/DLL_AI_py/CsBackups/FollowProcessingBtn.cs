using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class FollowProcessingBtn : MonoBehaviour
{
    public ProcessingModel processingmodel;
    public Text nametext;
    public Image followimage;

    // Use this for initialization
    void Awake()
    {
        InitBtn();
    }

    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        if (processingmodel!=null)
        {
            if (processingmodel.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }

            Vector2 moveBtn;
            moveBtn = Camera.main.WorldToScreenPoint(processingmodel.gameObject.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Model.IO.gui.transform as RectTransform, moveBtn
                , null, out moveBtn))
            {
                moveBtn.y+=120;
                (transform as RectTransform).localPosition = moveBtn;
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
        nametext=GameUtil.GetChildComponent<Text>(gameObject,"Name");
        followimage=GameUtil.GetComponent<Image>(gameObject);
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
            nametext.text=processingmodel.data.Name;
        }
    }
}

using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class FollowStoreBtn : MonoBehaviour
{
    public StoreModel storemodel;
    public Image iconimage;
    public Text nametext;
    public Image followimage;
    public Transform zhuzi;
    public Text createText;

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
        if (storemodel!=null)
        {
            if (storemodel.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }

            Vector2 moveBtn;
            moveBtn = Camera.main.WorldToScreenPoint(zhuzi.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Model.IO.gui.transform as RectTransform, moveBtn
                , null, out moveBtn))
            {
                (transform as RectTransform).localPosition = moveBtn;
            }

            Vector2 imgpos;
            imgpos = Camera.main.WorldToScreenPoint(storemodel.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                transform as RectTransform, imgpos
                , null, out moveBtn))
            {
                createText.rectTransform.localPosition = moveBtn;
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
        iconimage=GameUtil.GetChildComponent<Image>(gameObject,"Icon");
        nametext=GameUtil.GetChildComponent<Text>(gameObject,"Name");
        followimage=GameUtil.GetComponent<Image>(gameObject);

        createText=GameUtil.GetChildComponent<Text>(gameObject,"CreateStore");
        createText.gameObject.SetActive(false);
    }

    public void InitBtn(StoreModel storemodel)
    {
        this.storemodel = storemodel;

        zhuzi=storemodel.gameObject.transform.Find("ZhuziImage");

        InitRefresh();
    }

    public void InitRefresh()
    {
        if (string.IsNullOrEmpty(storemodel.data.Name))
        {
            nametext.text = storemodel.data.Slot+"号店铺";
            createText.gameObject.SetActive(true);
        }
        else
        {
            if (storemodel.data.User==null)
            {
                nametext.text = storemodel.data.Slot+"号隔壁店铺";
            }
            else
            {
                nametext.text =storemodel.data.Slot+"号<color=green>"+storemodel.data.User.Nick+"</color>店铺\n"+"<color=black>"+"Lv. "+storemodel.data.Level+"</color>";
            }
        }
    }
}

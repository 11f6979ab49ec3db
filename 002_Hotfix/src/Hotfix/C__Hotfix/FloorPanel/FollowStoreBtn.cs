using Model;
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

    void Awake()
    {
        InitBtn();
    }

    void Start()
    {
    }

    void Update()
    {
        if (storemodel != null)
        {
            if (storemodel.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }
            Vector2 screenPos = Camera.main.WorldToScreenPoint(zhuzi.position);
            bool b = RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, screenPos, null, out screenPos);
            if (b)
            {
                (transform as RectTransform).localPosition = screenPos;
            }
            Vector2 bubblePos = Camera.main.WorldToScreenPoint(storemodel.transform.position);
            b = RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, bubblePos, null, out screenPos);
            if (b)
            {
                (createText.rectTransform).localPosition = screenPos;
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
        iconimage = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "Icon");
        nametext = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Name");
        followimage = Hotfix.GameUtil.GetComponent<Image>(gameObject);
        createText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "CreateStore");
        createText.gameObject.SetActive(false);
    }

    public void InitBtn(StoreModel storemodel)
    {
        this.storemodel = storemodel;
        zhuzi = storemodel.gameObject.transform.Find("ZhuziImage");
        InitRefresh();
    }

    public void InitRefresh()
    {
        if (string.IsNullOrEmpty(storemodel.data.Name))
        {
            nametext.text = storemodel.data.Slot + "号店铺";
            createText.gameObject.SetActive(true);
        }
        else
        {
            if (storemodel.data.User == null) nametext.text = storemodel.data.Slot + "号隔壁店铺";
            else nametext.text = storemodel.data.Slot + "号<color=green>" + storemodel.data.User.Nick + "</color>店铺\n<color=black>Lv. " + storemodel.data.Level + "</color>";
        }
    }
}

/*
 * Follow button for a store model. InitBtn() finds the icon, name text, own Image and the
 * CreateStore label, and hides that label. InitBtn(model) binds a StoreModel, finds its zhuzi
 * transform and refreshes.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowStoreBtn : MonoBehaviour
{
    public StoreModel storemodel;
    public Image iconimage;
    public Text nametext;
    public Image followimage;
    public Transform zhuzi;
    public Text createText;

    void Start()
    {
    }

    public void InitBtn()
    {
        iconimage = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "Icon");
        nametext = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Name");
        followimage = Hotfix.GameUtil.GetComponent<Image>(gameObject);
        createText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "CreateStore");
        // The CreateStore label starts hidden.
        createText.gameObject.SetActive(false);
    }

    public void InitBtn(StoreModel storemodel)
    {
        this.storemodel = storemodel;
        // transform.Find returns null when the store has no child at the path "ZhuziImage".
        zhuzi = storemodel.gameObject.transform.Find("ZhuziImage");
        InitRefresh();
    }
}

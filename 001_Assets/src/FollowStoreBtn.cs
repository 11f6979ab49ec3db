/*
 * Places a store's label widget at the zhuzi transform and its createText over the store model
 * each frame; InitRefresh fills the label from the store's data.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowStoreBtn : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        InitBtn();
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

            // Maps the store's screen point into this widget's own rect, so it must run after the
            // widget is positioned; moveBtn is reused as the output.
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

    public void InitRefresh()
    {
        // An empty name shows the slot label and turns createText on, a name without a user gets
        // another slot label, and a user adds their nick in green and the level on a second line.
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

/*
 * Displays one owned item in the backpack. InitBtn stores the UserItem and shows its item's icon,
 * its name and the owned amount in the child image and texts that Awake cached.
 */
using Hotfix;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BackpackBtn : MonoBehaviour
{
    public UserItem data;
    public Image iconImage;
    public Text nameText;
    public Text amountText;
    void Awake()
    {
        iconImage = GameUtil.GetChildComponent<Image>(gameObject, "Icon");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        amountText = GameUtil.GetChildComponent<Text>(gameObject, "Amount");
    }
    public void InitBtn(UserItem data)
    {
        this.data = data;
        Item item = data.Item;
        // The icon path comes from Item.Img and is loaded from an asset bundle.
        GameUtil.SetBackground(item.Img.ToString(), iconImage, AssetType.AssetBundle, AssetType.GameData);
        nameText.text = item.Name.ToString();
        amountText.text = data.Amount.ToString();
    }
}

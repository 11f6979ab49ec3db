using Hotfix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the name of one DeliveryItem. Awake must run before InitBtn(data) so infotext is already
/// set.
/// </summary>
public class ShoppingCartBtn : MonoBehaviour
{
    public DeliveryItem data;

    public Text infotext;
    void Awake()
    {
        InitBtn();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void InitBtn()
    {
        infotext = GameUtil.GetChildComponent<Text>(gameObject, "Info");
    }

    public void InitBtn(DeliveryItem data)
    {
        this.data = data;
        infotext.text = "物品名称: " + data.Item.Name;
    }
}

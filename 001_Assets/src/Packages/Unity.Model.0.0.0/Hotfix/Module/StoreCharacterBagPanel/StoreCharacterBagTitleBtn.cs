using UnityEngine;
using UnityEngine.UI;
using Hotfix;
using Fantasy;
using Fantasy.Map;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Hotfix.IO;

public class StoreCharacterBagTitleBtn : MonoBehaviour
{
    public Text nameText;
    public ViewBag data;
    void Awake()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Text");
        gameObject.GetComponent<Button>().onClick.AddListener(Btn);
    }

    public void InitBtn(ViewBag data)
    {
        this.data = data;

        nameText.text = data.Name;
    }

    public void Btn()
    {
        ((Info)panelManager.GetPanelInfo(PanelType.StoreCharacterBagPanel)).container.GetComponent<StoreCharacterBagPanel>().ShowUserItem(this);
        Debug.Log(1);
    }
}

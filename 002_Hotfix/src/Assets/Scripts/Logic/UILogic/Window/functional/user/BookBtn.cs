/*
 * List entry for one special guest: Awake binds its two icons and name text, then InitBtn(data)
 * shows the guest's character name and uses Percent as the fill amount of the second icon.
 */
using Hotfix;
using static Model.IO;
using UnityEngine;

using UnityEngine.UI;

public class BookBtn : MonoBehaviour
{
    public SpecialGuestAskAnswer data;
    public Image icon1, icon2;
    public Text nametext;
    private void Awake()
    {
        InitBtn();
    }
    public void InitBtn()
    {
        icon1 = GameUtil.GetChildComponent<Image>(gameObject, "Icon1");
        icon2 = GameUtil.GetChildComponent<Image>(gameObject, "Icon2");
        nametext = GameUtil.GetChildComponent<Text>(gameObject, "NameText");
    }
    /// <summary>
    /// Needs the parameterless InitBtn to have run first so the Text and Image references are set.
    /// </summary>
    public void InitBtn(SpecialGuestAskAnswer data)
    {
        nametext.text = data.MyCharacter.Name;
        icon2.fillAmount =data.Percent;
    }
}

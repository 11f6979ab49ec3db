/*
 * Work indicator for a character. InitBtn() makes it transparent through its CanvasGroup and finds
 * its Slider, and InitBtn(character) binds the character and records its character type.
 */
using Model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowShopBtn : MonoBehaviour
{
    public CharacterBase character;
    public Slider workSlider;

    Tweener tweener;
    CanvasGroup group;
    public int type;

    public void InitBtn()
    {
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        workSlider = Hotfix.GameUtil.GetChildComponent<Slider>(gameObject, "Slider");
    }

    public void InitBtn(CharacterBase character)
    {
        this.character = character;
        // Reads through character.userdata.Character, so all three must be non-null when binding.
        type = character.userdata.Character.CharacterType;
        InitRefresh();
    }

    public void InitRefresh()
    {
    }

    void OnDestroy()
    {
        tweener.Kill();
    }
}

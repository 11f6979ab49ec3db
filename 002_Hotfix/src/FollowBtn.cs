/*
 * Manages a floating indicator for a character, made of four child sections: Buy, Dialog, Progress
 * and End. InitBtn() must run first. It finds every child by name path and sets the CanvasGroup
 * alpha to 0. InitBtn(character) then binds the character and resets the display. InitRefresh,
 * SetEnd and ShowDialog each hide all four sections first and then turn on only the one they need.
 * The happy and angry images inside that section are set so that exactly one of them is shown.
 */
using Model;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowBtn : MonoBehaviour
{
    public CharacterBase character;
    public GameObject buy;
    public GameObject dialog;
    public GameObject progress;
    public GameObject end;

    public Text buyInfoText;
    public Image buyIconImage;
    public Text dialogInfoText;
    public Image dialogAngry;
    public Image dialogHappy;
    public Slider progressAngerSlider;
    public Image endAngry;
    public Image endHappy;

    Tweener tweener;
    CanvasGroup group;

    /// <summary>
    /// Every later method dereferences these lookups, so this overload must run before
    /// InitBtn(character), SetEnd or ShowDialog.
    /// </summary>
    public void InitBtn()
    {
        group = GetComponent<CanvasGroup>();
        // An alpha of 0 hides the whole button while it stays active; nothing in this class raises
        // it again.
        group.alpha = 0;
        buy = Hotfix.GameUtil.GetChildGameObject(gameObject, "Buy");
        dialog = Hotfix.GameUtil.GetChildGameObject(gameObject, "Dialog");
        progress = Hotfix.GameUtil.GetChildGameObject(gameObject, "Progress");
        end = Hotfix.GameUtil.GetChildGameObject(gameObject, "End");
        buyInfoText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Buy", "Info");
        buyIconImage = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "Buy", "Icon");
        dialogInfoText = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "Dialog", "Info");
        dialogAngry = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "Dialog", "Angry");
        dialogHappy = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "Dialog", "Happy");
        progressAngerSlider = Hotfix.GameUtil.GetChildComponent<Slider>(gameObject, "Progress", "AngerSlider");
        endAngry = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "End", "Angry");
        endHappy = Hotfix.GameUtil.GetChildComponent<Image>(gameObject, "End", "Happy");
    }

    public void InitBtn(CharacterBase character)
    {
        this.character = character;
        InitRefresh();
    }

    public void InitRefresh()
    {
        buy.SetActive(false);
        dialog.SetActive(false);
        progress.SetActive(false);
        end.SetActive(false);
        // Range(0, 10) on ints returns 0 to 9, so only 8 and 9 pass, which shows the idle dialog
        // on about 2 of every 10 refreshes.
        if (UnityEngine.Random.Range(0, 10) > 7)
        {
            dialog.SetActive(true);
            dialogInfoText.text = "看看买点什么东西";
        }
    }

    public void SetEnd(bool isBuy)
    {
        buy.SetActive(false);
        dialog.SetActive(false);
        progress.SetActive(false);
        end.SetActive(false);
        // End is hidden along with the other sections and then shown again, so all four start from
        // the same reset state.
        end.SetActive(true);
        // A purchase shows the happy face and anything else shows the angry face.
        if (isBuy)
        {
            endAngry.gameObject.SetActive(false);
            endHappy.gameObject.SetActive(true);
        }
        else
        {
            endAngry.gameObject.SetActive(true);
            endHappy.gameObject.SetActive(false);
        }
    }

    public void ShowDialog(string dialogStr,bool isHappy)
    {
        buy.SetActive(false);
        dialog.SetActive(false);
        progress.SetActive(false);
        end.SetActive(false);
        dialog.SetActive(true);
        dialogInfoText.text = dialogStr;
        // isHappy picks which of the two dialog faces is visible; the text is set the same way in
        // either case.
        if (isHappy)
        {
            dialogAngry.gameObject.SetActive(false);
            dialogHappy.gameObject.SetActive(true);
        }
        else
        {
            dialogAngry.gameObject.SetActive(true);
            dialogHappy.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Kills the DOTween tween stored in tweener when the button is destroyed.
        tweener.Kill();
    }
}

/*
 * Pins a fading-in UI widget above a followed character: Update reprojects the character each
 * frame and destroys the widget when the character is gone, and SetBuy switches it to the buy
 * view.
 */
using DG.Tweening;
using System;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class FollowBtn : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        InitBtn();
    }

    private void Start()
    {
        float alpha = 0;
        // Stops any earlier tween, then drives a local alpha from 0 to 1 over one second; onUpdate
        // copies it into the canvas group, fading the widget in.
        tweener.Kill();
        tweener = DOTween.To(
            () => { return alpha; },
            x => { alpha = x; },
            1, 1);

        tweener.onUpdate = () =>
        {
            group.alpha = alpha;
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (character != null)
        {
            if (character.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }

            Vector2 moveBtn;
            moveBtn = Camera.main.WorldToScreenPoint(character.gameObject.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Model.IO.gui.transform as RectTransform, moveBtn
                , null, out moveBtn))
            {
                // Raises the anchor by 50 plus the camera's orthographic size, so a size of 5 puts
                // the widget 55 units above the character.
                moveBtn.y += 50 + Camera.main.orthographicSize;
                (transform as RectTransform).localPosition = moveBtn;
            }
        }
        else
        {
            Destroy(gameObject);
        }

        transform.SetAsFirstSibling();
    }

    public void SetBuy()
    {
        buy.SetActive(false);
        dialog.SetActive(false);
        progress.SetActive(false);
        end.SetActive(false);
        buy.SetActive(true);
        progress.SetActive(true);
        buyInfoText.text = "有人吗？想买这个";

        GameUtil.SetBackground(UserData.store.BigType.ToString(), buyIconImage,
            AssetType.Image_KuangJiaCai, AssetType.Image_SuCai);
    }
}

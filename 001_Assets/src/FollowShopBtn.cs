/*
 * Pins a fading-in widget above a shop character and, while that character works, fills a slider
 * with its work progress; the widget destroys itself once the character is gone.
 */
using DG.Tweening;
using System;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class FollowShopBtn : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        InitBtn();
    }

    private void Start()
    {
        float alpha = 0;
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
                // Offset grows with the camera's orthographic size: a size of 5 lifts the widget
                // 55 units.
                moveBtn.y += 50 + Camera.main.orthographicSize;
                (transform as RectTransform).localPosition = moveBtn;
            }

            if (UserData.userCharacterDict[type].Working)
            {
                // The float casts keep the division fractional: a timer of 30 against a work time
                // of 120 gives 0.25, scaled to 25.
                workSlider.value = ((float)UserData.userCharacterDict[type].WorkTimer /
                                    (float)UserData.userCharacterDict[type].Character.WorkTime) * 100;
            }
        }
        else
        {
            Destroy(gameObject);
        }

        transform.SetAsFirstSibling();
    }
}

using DG.Tweening;
using System;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FollowShopBtn : MonoBehaviour
{
    public CharacterBase character;
    public Slider workSlider;
    private Tweener tweener;
    private CanvasGroup group;
    public int type;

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
                moveBtn.y += 50 + Camera.main.orthographicSize;
                (transform as RectTransform).localPosition = moveBtn;
            }

            if (UserData.userCharacterDict[type].Working)
            {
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

    public void InitBtn()
    {
        group = GetComponent<CanvasGroup>();
        group.alpha = 0;

        workSlider = GameUtil.GetChildComponent<Slider>(gameObject, "Slider");
    }

    public void InitBtn(CharacterBase character)
    {
        this.character = character;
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

using Model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FollowShopBtn : MonoBehaviour
{
    public CharacterBase character;
    public Slider workSlider;

    Tweener tweener;
    CanvasGroup group;
    public int type;

    void Awake()
    {
        InitBtn();
    }

    void Start()
    {
        float alpha = 0;
        tweener.Kill();
        tweener = DOTween.To(() => alpha, x => alpha = x, 1, 1);
        tweener.onUpdate = delegate
        {
            group.alpha = alpha;
        };
    }

    void Update()
    {
        if (character != null)
        {
            if (character.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }
            Vector2 screenPos = Camera.main.WorldToScreenPoint(character.gameObject.transform.position);
            bool b = RectTransformUtility.ScreenPointToLocalPointInRectangle(Model.IO.gui.transform as RectTransform, screenPos, null, out screenPos);
            if (b)
            {
                screenPos.y += 50f + Camera.main.orthographicSize;
                (transform as RectTransform).localPosition = screenPos;
            }
            if (UserData.userCharacterDict[type].Working)
            {
                workSlider.value = (float)UserData.userCharacterDict[type].WorkTimer / (float)UserData.userCharacterDict[type].Character.WorkTime * 100;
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
        workSlider = Hotfix.GameUtil.GetChildComponent<Slider>(gameObject, "Slider");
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

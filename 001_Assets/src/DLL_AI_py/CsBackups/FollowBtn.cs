using DG.Tweening;
using System;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FollowBtn : MonoBehaviour
{
    public CharacterBase character;
    public GameObject buy;
    public GameObject dialog;
    public GameObject progress;
    public GameObject end;
    public Text buyInfoText;
    public Image buyIconImage;
    public Text dialogInfoText;
    public Image diaglogAngry;
    public Image dialogHappy;
    public Slider progressAngerSlider;
    public Image endAngry;
    public Image endHappy;
    private Tweener tweener;
    private CanvasGroup group;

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
        buy = GameUtil.GetChildGameObject(gameObject, "Buy");
        dialog = GameUtil.GetChildGameObject(gameObject, "Dialog");
        progress = GameUtil.GetChildGameObject(gameObject, "Progress");
        end = GameUtil.GetChildGameObject(gameObject, "End");

        buyInfoText = GameUtil.GetChildComponent<Text>(gameObject, "Buy", "Info");
        buyIconImage = GameUtil.GetChildComponent<Image>(gameObject, "Buy", "Icon");

        dialogInfoText = GameUtil.GetChildComponent<Text>(gameObject, "Dialog", "Info");
        diaglogAngry = GameUtil.GetChildComponent<Image>(gameObject, "Dialog", "Angry");
        dialogHappy = GameUtil.GetChildComponent<Image>(gameObject, "Dialog", "Happy");

        progressAngerSlider = GameUtil.GetChildComponent<Slider>(gameObject, "Progress", "AngerSlider");

        endAngry = GameUtil.GetChildComponent<Image>(gameObject, "End", "Angry");
        endHappy = GameUtil.GetChildComponent<Image>(gameObject, "End", "Happy");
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
        if (Random.Range(0, 10) > 7)
        {
            dialog.SetActive(true);
            dialogInfoText.text = "看看买点什么东西";
        }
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

    public void SetEnd(bool isBuy)
    {
        buy.SetActive(false);
        dialog.SetActive(false);
        progress.SetActive(false);
        end.SetActive(false);
        end.SetActive(true);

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

    public void ShowDiaglog(string dialogStr, bool isHappy)
    {
        buy.SetActive(false);
        dialog.SetActive(false);
        progress.SetActive(false);
        end.SetActive(false);
        dialog.SetActive(true);
        dialogInfoText.text = dialogStr;

        if (isHappy)
        {
            diaglogAngry.gameObject.SetActive(false);
            dialogHappy.gameObject.SetActive(true);
        }
        else
        {
            diaglogAngry.gameObject.SetActive(true);
            dialogHappy.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        tweener.Kill();
    }
}

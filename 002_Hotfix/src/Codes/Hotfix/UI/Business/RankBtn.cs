/*
 * Shows one row of the gold ranking: nickname, gold and a place label. The top three places each
 * get their own background, and all later places share one. Awake caches the child texts and the
 * row's own Image, so InitBtn(GoldRank, int) must run after Awake.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 排行列表按钮
/// </summary>
public class RankBtn : MonoBehaviour
{
    public GoldRank data;
    /// <summary>
    /// Zero-based position in the ranking, so index 0 is displayed as No.1.
    /// </summary>
    public int index;

    public Text nametext;
    public Text goldtext;
    public Text numbertext;
    public Image bgimage;

    private void Awake()
    {
        nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        goldtext = GameUtil.GetChildComponent<Text>(gameObject, "Amount");
        numbertext = GameUtil.GetChildComponent<Text>(gameObject, "Number");
        bgimage = GameUtil.GetComponent<Image>(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void InitBtn()
    {

    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void InitBtn(GoldRank data , int i)
    {
        this.data = data;
        this.index = i;
        nametext.text = data.Nick;
        goldtext.text = data.Gold.ToString();
        numbertext.text = "No." + (i + 1);
        // Indexes 0, 1 and 2 select their own backgrounds, and index 3 or higher falls to the
        // default.
        switch (i)
        {
            case 0:
                GameUtil.SetBackground("第一名底部@2x", bgimage, AssetType.Image);
                break;
            case 1:
                GameUtil.SetBackground("第二名底部@2x", bgimage, AssetType.Image);
                break;
            case 2:
                GameUtil.SetBackground("第三名底部@2x", bgimage, AssetType.Image);
                break;
            default:
                GameUtil.SetBackground("第四名及以后底部@2x", bgimage, AssetType.Image);
                break;
        }
    }
}

/*
 * Displays one leaderboard row with a GoldRank entry's nickname, its gold and its position,
 * picking a background sprite by position. Awake caches the row's Text children and its own Image,
 * so InitBtn(GoldRank, int) must run after Awake.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class RankBtn : MonoBehaviour
    {
        public GoldRank data;
        public int index;
        public Text nametext;
        public Text goldtext;
        public Text numbertext;
        public Image bgimage;
        void Awake()
        {
            nametext = GameUtil.GetChildComponent<Text>(gameObject, "Name");
            goldtext = GameUtil.GetChildComponent<Text>(gameObject, "Amount");
            numbertext = GameUtil.GetChildComponent<Text>(gameObject, "Number");
            bgimage = GameUtil.GetComponent<Image>(gameObject);
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public void InitBtn()
        {

        }
        /// <summary>
        /// The index is zero-based and shown one higher, so 0 displays as "No.1". Indices 0, 1 and
        /// 2 each get their own background, and every other index shares a fourth.
        /// </summary>
        public void InitBtn(GoldRank data,int i)
        {
            this.data = data;
            this.index = i;
            nametext.text = data.Nick;
            goldtext.text= data.Gold.ToString();
            numbertext.text = "No."+(i+1);
            if (i==0)
            {
                GameUtil.SetBackground("第一名底部@2x", bgimage, AssetType.Icon);
            }
            else if (i == 1)
            {
                GameUtil.SetBackground("第二名底部@2x", bgimage, AssetType.Icon);
            }
            else if (i == 2)
            {
                GameUtil.SetBackground("第三名底部@2x", bgimage, AssetType.Icon);
            }
            else
            {
                GameUtil.SetBackground("第四名及以后底部@2x", bgimage, AssetType.Icon);

            }
        }


    }
}

/*
 * Thin forwarders to Ads.RewardAd: load first, then show. onReward is passed straight to Show.
 */
using System;
using UnityEngine;

namespace Model
{
    /// <summary>
    /// 激励广告：加载后播放，看完发奖励
    /// </summary>
    public class AdManager : MonoBehaviour
    {
        public void LoadRewardAd()
        {
            Ads.RewardAd.Load();
        }

        public void ShowRewardAd(Action onReward)
        {
            Ads.RewardAd.Show(onReward);
        }
    }
}

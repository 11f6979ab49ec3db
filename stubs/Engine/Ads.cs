// Stand-in for the rewarded-video ad SDK: records what was asked; a loaded ad is reported watched in full.
using System;
using System.Collections.Generic;

namespace Ads
{
    public static class RewardAd
    {
        static bool loaded;
        /// <summary>What the game asked of the ad SDK, in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        static RewardAd()
        {
            UnityEngine.EngineLoop.Resetting += () => { loaded = false; Requests.Clear(); };
        }

        public static void Load()
        {
            Requests.Add("load");
            loaded = true;
        }

        /// <summary>Shows the loaded ad; once it has been watched the reward callback runs. Without a loaded ad nothing is shown.</summary>
        public static void Show(Action onRewarded)
        {
            Requests.Add("show");
            if (!loaded) return;
            loaded = false;
            onRewarded?.Invoke();
        }
    }
}

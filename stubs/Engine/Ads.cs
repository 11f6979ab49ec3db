// Stand-in for the rewarded-video ad SDK: a loaded ad is reported watched in full.
using System;

namespace Ads
{
    public static class RewardAd
    {
        static bool loaded;

        static RewardAd()
        {
            UnityEngine.EngineLoop.Resetting += () => loaded = false;
        }

        public static void Load()
        {
            loaded = true;
        }

        /// <summary>Shows the loaded ad; once it has been watched the reward callback runs. Without a loaded ad nothing is shown.</summary>
        public static void Show(Action onRewarded)
        {
            if (!loaded) return;
            loaded = false;
            onRewarded?.Invoke();
        }
    }
}

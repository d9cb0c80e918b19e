// Stand-in for the TGSDK ad SDK: no ad service is reached. An ad is ready once PreloadAd has run;
// ShowAd "plays" it at once and reports success, and the next ad is ready again.
using System;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> AdCompleteCallback;
        public static Action<string> AdRewardFailedCallback;
        private static bool ready;
        private static bool failNext;

        public static void Initialize(string appId)
        {
        }

        public static void PreloadAd()
        {
            ready = true;
        }

        public static bool CouldShowAd(string sceneId)
        {
            return ready;
        }

        public static void ShowAd(string sceneId)
        {
            if (!ready)
            {
                return;
            }
            if (failNext)
            {
                failNext = false;
                AdRewardFailedCallback?.Invoke("failed");
            }
            else
            {
                AdCompleteCallback?.Invoke("success");
            }
        }

        /// <summary>
        /// For a test's own call only: the next ad shown fails.
        /// </summary>
        public static void FailNextAd()
        {
            failNext = true;
        }
    }
}

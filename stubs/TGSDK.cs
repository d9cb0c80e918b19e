// Stand-in for the TGSDK ad SDK: no ad service is reached. An ad is ready once PreloadAd has run;
// ShowAd "plays" it at once and reports success at the next frame, as an SDK calls back after the
// caller has gone on; the next ad is ready again.
using System;
using UnityEngine;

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
                Player.Later(() => AdRewardFailedCallback?.Invoke("failed"));
            }
            else
            {
                Player.Later(() => AdCompleteCallback?.Invoke("success"));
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

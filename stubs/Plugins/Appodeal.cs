// Stand-in for the Appodeal ads plug-in (rewarded video, ad type 128). initialize loads a video and
// tells the listener set last; show plays a loaded video through to its end and uses it up.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int REWARDED_VIDEO = 128;
        static IRewardedVideoAdListener listener;
        static bool loaded;

        public static void initialize(string appKey, int adTypes)
        {
            if (loaded) return;
            loaded = true;
            if (listener != null) listener.onRewardedVideoLoaded();
        }
        public static bool isLoaded(int adTypes) { return loaded; }
        public static bool show(int adTypes)
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("Appodeal: rewarded video shown");
            if (listener != null)
            {
                listener.onRewardedVideoShown();
                listener.onRewardedVideoFinished(1, "reward");
                listener.onRewardedVideoClosed();
            }
            return true;
        }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener rewardedVideoListener) { listener = rewardedVideoListener; }

        /// <summary>No video and no listener (for tests).</summary>
        public static void Reset() { listener = null; loaded = false; }
    }
}

// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no video is fetched or played. Initialize makes
// videos ready; Show reports the video's end at once: Finished, unless a test sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady(string placementId = null) => isInitialized;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log("Video shown");
            options?.resultCallback?.Invoke(result);
        }
    }
}

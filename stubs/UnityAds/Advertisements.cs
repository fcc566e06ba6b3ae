// Stand-in for Unity Ads (UnityEngine.Advertisements): Initialize, IsReady and Show of a placement.
// No ad network here: once initialized every placement is ready, and a shown video plays to its
// end at once (the result callback gets Finished).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ads] Unity Ads " + placementId + " shown to its end");
            options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

// Stand-in for Unity Ads (the API before Ads 4): every placement is ready, and Show finishes at
// once, calling the options' resultCallback with ShowResult.Finished.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode) =>
            StandIn.Log("UnityAds", "Initialize " + gameId + (testMode ? " test" : ""));

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            StandIn.Log("UnityAds", "Show " + placementId + " -> Finished");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

// Stand-in for Unity Ads (the API before Ads 4): every placement is ready, and Show finishes at
// once, calling the options' resultCallback with ShowResult.Finished (or, set by a test only,
// Advertisement.TestResult).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Test hook: the result of the next shows; only a test sets it. Reset on Engine.OnReset.</summary>
        public static ShowResult TestResult = ShowResult.Finished;

        static Advertisement() { Engine.OnReset += () => TestResult = ShowResult.Finished; }

        public static void Initialize(string gameId, bool testMode) =>
            StandIn.Log("UnityAds", "Initialize " + gameId + (testMode ? " test" : ""));

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            StandIn.Log("UnityAds", "Show " + placementId + " -> " + TestResult);
            showOptions?.resultCallback?.Invoke(TestResult);
        }
    }
}

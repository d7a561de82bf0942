// Stand-in for the Mobvista (Mintegral) SDK: a rewarded-video unit is ready once requested, and
// showRewardedVideo closes at once, raising onRewardedVideoClosedEvent with converted = true.
// Requested units and subscribers are cleared on Engine.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MVCampaign { }

public class MVTemplate { }

public static class MobvistaConfig
{
    public static void initialMVSDK(string appId, string apiKey) => StandIn.Log("Mobvista", "initialMVSDK " + appId);
}

public static class MobvistaManager
{
    public class MVRewardData
    {
        public bool converted;
    }

    public static event Action<MVRewardData> onRewardedVideoClosedEvent;

    static MobvistaManager() { Engine.OnReset += () => onRewardedVideoClosedEvent = null; }

    internal static void RaiseClosed(MVRewardData data) => onRewardedVideoClosedEvent?.Invoke(data);
}

public static class Mobvista
{
    static readonly HashSet<string> _requested = new HashSet<string>();

    static Mobvista() { Engine.OnReset += () => _requested.Clear(); }

    public static void loadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds) =>
        StandIn.Log("Mobvista", "loadRewardedVideoPluginsForAdUnits " + string.Join(",", rewardedVideoAdUnitIds ?? new string[0]));

    public static void requestRewardedVideo(string unitId)
    {
        StandIn.Log("Mobvista", "requestRewardedVideo " + unitId);
        if (unitId != null)
            _requested.Add(unitId);
    }

    public static bool isVideoReadyToPlay(string unitId) => unitId != null && _requested.Contains(unitId);

    public static void showRewardedVideo(string unitId, string rewardId, string userId)
    {
        if (!isVideoReadyToPlay(unitId))
            return;
        StandIn.Log("Mobvista", "showRewardedVideo " + unitId + " -> converted");
        // The unit stays in the requested set after a show, so it stays ready for more shows
        // without a new request. The SDK, by contrast, needs a new load once a video has played.
        MobvistaManager.RaiseClosed(new MobvistaManager.MVRewardData { converted = true });
    }
}

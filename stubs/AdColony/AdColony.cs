// Stand-in for the AdColony SDK: Configure completes at once (OnConfigurationCompleted), every
// interstitial request fills at once (OnRequestInterstitial with an ad of that zone), and ShowAd
// raises OnOpened then OnClosed. Ads never expire. Event subscribers are cleared on Engine.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait }

    public class AppOptions
    {
        public AdOrientationType AdOrientation { get; set; }
    }

    public class AdOptions
    {
        public bool ShowPrePopup { get; set; }
        public bool ShowPostPopup { get; set; }
    }

    /// <summary>
    /// Zone has no members here, while the SDK's Zone reports what it knows of a configured zone,
    /// such as its identifier and whether it is enabled.
    /// </summary>
    public class Zone
    {
    }

    public class InterstitialAd
    {
        public string ZoneId { get; }
        public bool Expired { get; internal set; }

        internal InterstitialAd(string zoneId) { ZoneId = zoneId; }
    }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;

        static Ads()
        {
            Engine.OnReset += () =>
            {
                OnConfigurationCompleted = null;
                OnRequestInterstitial = null;
                OnExpiring = null;
                OnOpened = null;
                OnClosed = null;
            };
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            StandIn.Log("AdColony", "Configure " + appId + " " + string.Join(",", zoneIds ?? new string[0]));
            List<Zone> zones = new List<Zone>();
            foreach (string z in zoneIds ?? new string[0])
                zones.Add(new Zone());
            OnConfigurationCompleted?.Invoke(zones);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            StandIn.Log("AdColony", "RequestInterstitialAd " + zoneId);
            OnRequestInterstitial?.Invoke(new InterstitialAd(zoneId));
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Expired)
                return;
            StandIn.Log("AdColony", "ShowAd " + ad.ZoneId);
            ad.Expired = true;
            OnOpened?.Invoke(ad);
            OnClosed?.Invoke(ad);
        }
    }
}

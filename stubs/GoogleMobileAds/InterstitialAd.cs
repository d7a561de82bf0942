// Stand-in for Google Mobile Ads (AdMob, the old InterstitialAd API): LoadAd loads at once, and Show
// shows and closes at once, raising OnAdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string _adUnitId;
        bool _loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
            StandIn.Log("AdMob", "LoadAd " + _adUnitId);
        }

        public bool IsLoaded() => _loaded;

        public void Show()
        {
            if (!_loaded)
                return;
            _loaded = false;
            StandIn.Log("AdMob", "Show " + _adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { _loaded = false; }
    }
}

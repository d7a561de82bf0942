/*
 * Keeps one Google Mobile Ads interstitial loaded at a time. Start makes the first request. When
 * an ad closes, or a show is attempted before anything has loaded, the current ad object is
 * destroyed and a fresh request replaces it. Other components only call ShowInterstitialAd and
 * never touch the ad object itself.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class ADMob : MonoBehaviour
{
    public static ADMob instnace;

    private InterstitialAd _interstitialAd;
    public OptionManager _optionManager;

    private static string _admob_android_interstitial_id = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
    private static string _admob_ios_interstitial_id = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
    public int _adMobRate = 100;

    public void Start()
    {
        RequestInterstitialAd();
    }

    private void RequestInterstitialAd()
    {
        string _adUnitId = _admob_android_interstitial_id;

        _interstitialAd = new InterstitialAd(_adUnitId);

        AdRequest request = new AdRequest.Builder().Build();
        _interstitialAd.LoadAd(request);

        // The handler is attached to each newly created ad object, so closing whichever ad is
        // current triggers the next request.
        _interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
    }

    public void HandleOnInterstitialAdClosed(object sender, EventArgs args)
    {
        _interstitialAd.Destroy();
        RequestInterstitialAd();
    }

    /// <summary>
    /// If no ad is ready, nothing shows. The pending one is destroyed and a new request is made for
    /// the next call instead.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (_interstitialAd.IsLoaded())
        {
            _interstitialAd.Show();
        }
        else
        {
            _interstitialAd.Destroy();
            RequestInterstitialAd();
        }
    }
}

/*
 * Runs the AdColony interstitial lifecycle and hands out the ad reward through AdManager. Awake
 * takes the shared managers from the root ParentComponent, subscribes the AdColony events and
 * configures the SDK with the Android app and zone ids. When configuration completes, the first
 * interstitial is requested, and OnRequestInterstitial keeps the result in _ad. ShowInterstitial
 * either tries the Mobvista rewarded path or shows the cached _ad. A close, expiry of the held ad
 * or a failed show each requests a fresh ad. While an ad is open, the music objects whose option
 * flag is off are deactivated, and they are reactivated on close.
 */
using UnityEngine;
using AdColony;
using System.Collections.Generic;

public class AdColonyManager : MonoBehaviour
{
    /// <summary>
    /// These are the ids actually used for configuration and requests. SetUpAdColony fills them
    /// from the Android constants, and OnRequestInterstitial compares each incoming ad's zone
    /// against zoneId.
    /// </summary>
    private string appId = string.Empty;
    private string zoneId = string.Empty;
    private string AOSAppID = "YOUR_MOBVISTA_ANDROID_APP_ID";
    private string IOSAppID = "YOUR_MOBVISTA_IOS_APP_ID";
    private string AOSUnitID = "YOUR_MOBVISTA_ANDROID_UNIT_ID";
    private string IOSUnitID = "YOUR_MOBVISTA_IOS_UNIT_ID";
	private string MVSDKApiKey = "YOUR_MOBVISTA_API_KEY";

    const string android_appId = "YOUR_ADCOLONY_ANDROID_APP_ID";
    const string android_zoneId = "YOUR_ADCOLONY_ANDROID_ZONE_ID";

    const string ios_appId = "YOUR_ADCOLONY_IOS_APP_ID";
    const string ios_zoneId = "YOUR_ADCOLONY_IOS_ZONE_ID";

    /// <summary>
    /// Holds the loaded interstitial for the configured zone. It stays null until a request
    /// succeeds, and HasAd also treats an expired ad as unavailable.
    /// </summary>
    InterstitialAd _ad;
    OptionManager _optionManager;
    PopUpManager _popUpManager;
    AdManager _adManager;

    /// <summary>
    /// Assigned only in SetUpMobvista and read by ShowMobvistaRewardedAd.
    /// </summary>
    private string UnitID;

    void Awake()
    {
        _optionManager = transform.root.GetComponent<ParentComponent>()._optionManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _adManager = GetComponent<AdManager>();

        SetUpAdColony();
    }

    private void SetUpAdColony()
    {
        appId = android_appId;
        zoneId = android_zoneId;

        // The handlers are attached before Configure runs, so OnConfigurationCompleted is already
        // in place when the SDK reports back.
        Ads.OnConfigurationCompleted += OnConfigurationCompleted;
        Ads.OnRequestInterstitial += OnRequestInterstitial;
        Ads.OnExpiring += OnExpiring;
        Ads.OnOpened += OnOpened;
        Ads.OnClosed += OnClosed;

        if (appId != null)
        {
            ConfigureAdColony();
        }
    }

    void ConfigureAdColony()
    {
        AppOptions options = new AppOptions();
        options.AdOrientation = AdOrientationType.AdColonyOrientationPortrait;
        AdColony.Ads.Configure(appId, options, new string[] { zoneId });
    }

    void OnConfigurationCompleted(List<Zone> obj)
    {
        RequestNormalInterstitialAd();
    }

    /// <summary>
    /// An ad from another zone is not kept. The SDK is configured again instead, and that ends in a
    /// new request through OnConfigurationCompleted.
    /// </summary>
    void OnRequestInterstitial(InterstitialAd ad)
    {
        if (ad.ZoneId == zoneId)
        {
            _ad = ad;
        }
        else
        {
            ConfigureAdColony();
        }
    }

    void OnExpiring(InterstitialAd ad)
    {
        // Only the ad currently held is replaced; expiry of any other ad is ignored.
        if (ad == _ad) RequestNormalInterstitialAd();
    }

    /// <summary>
    /// With mobvista true, the Mobvista rewarded video is tried first. When nothing is ready it
    /// calls back here with false, so the AdColony branch is where both paths end.
    /// </summary>
    public void ShowInterstitial(bool mobvista)
    {
        if(mobvista)
        {
            ShowMobvistaRewardedAd();
        }
        else
        {
            if (HasAd())
            {
                AdColony.Ads.ShowAd(_ad);
                // The reward is granted right after ShowAd is issued rather than in OnClosed, so
                // it does not depend on the viewer finishing the ad.
                _adManager.Reward();
            }
            else
            {
                // With no usable ad, the player sees the failure popup and a new request starts
                // for the next attempt.
                _popUpManager.FailPopUp(4);
                RequestNormalInterstitialAd();
            }
        }
    }

    bool HasAd()
    {
        return _ad != null && !_ad.Expired;
    }

    void RequestNormalInterstitialAd()
    {
        AdColony.Ads.RequestInterstitialAd(zoneId, null);
    }

    private void OnOpened(InterstitialAd ad)
    {
        // Indices 0 and 1 of _xBtnOn pair with the same indices of _music. Only objects whose flag
        // is false are switched off here and back on in OnClosed; the others are left as they
        // were.
        if (!_optionManager._xBtnOn[0])
        {
            _optionManager._music[0].SetActive(false);
        }

        if (!_optionManager._xBtnOn[1])
        {
            _optionManager._music[1].SetActive(false);
        }
    }

    private void OnClosed(InterstitialAd ad)
    {
        if (!_optionManager._xBtnOn[0])
        {
            _optionManager._music[0].SetActive(true);
        }

        if (!_optionManager._xBtnOn[1])
        {
            _optionManager._music[1].SetActive(true);
        }
        // Requesting after every close keeps an ad loading for the next ShowInterstitial.
        RequestNormalInterstitialAd();
    }

    private void RequestAd()
    {
        AdOptions options = new AdOptions();
        options.ShowPrePopup = true;
        options.ShowPostPopup = true;

        AdColony.Ads.RequestInterstitialAd("zone_id_1", options);
    }

	private void SetUpMobvista()
	{
		MobvistaConfig.initialMVSDK (AOSAppID, MVSDKApiKey);
		UnitID = AOSUnitID;

		Mobvista.loadRewardedVideoPluginsForAdUnits(new string[] { UnitID });
		Mobvista.requestRewardedVideo (UnitID);
	}

	public void ShowMobvistaRewardedAd()
	{
		// If the video for UnitID is not ready, this falls back to the AdColony interstitial.
		if (Mobvista.isVideoReadyToPlay (UnitID))
		{
			Mobvista.showRewardedVideo (UnitID, "1", "1");
		}
		else
		{
			ShowInterstitial(false);
		}
	}

	private void onRewardedVideoShownFailedEvent(string adUnitId)
	{
		_popUpManager.FailPopUp (0);
	}

	private void onRewardedVideoClosedEvent(MobvistaManager.MVRewardData rewardData)
	{
		// A converted close grants the reward; any other close shows the failure popup.
		if (rewardData.converted)
		{
			_adManager.Reward();
		}
		else
		{
			_popUpManager.FailPopUp (0);
		}
	}
}

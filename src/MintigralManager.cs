/*
 * Wraps the Mobvista rewarded-video plugin. Start initializes the SDK with the Android app id and
 * key, loads both unit ids and requests a video for the Android unit. ShowRewardedAd plays only
 * when that unit is ready. The close event grants AdManager's pending reward if the view
 * converted, and shows failure popup 0 otherwise.
 */
using UnityEngine;

public class MintigralManager : MonoBehaviour
{
    private string AOSAppID = "YOUR_MINTEGRAL_ANDROID_APP_ID";
    private string IOSAppID = "YOUR_MINTEGRAL_IOS_APP_ID";
    private string AOSUnitID = "YOUR_MINTEGRAL_ANDROID_UNIT_ID";
    private string IOSUnitID = "YOUR_MINTEGRAL_IOS_UNIT_ID";
    private string MVSDKApiKey = "YOUR_MINTEGRAL_API_KEY";

    // 컴포넌트
    public PopUpManager _popUpManager;
    public AdManager _adManager;

    void OnEnable()
    {
        MobvistaManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
    }

    void OnDisable()
    {
        MobvistaManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
    }

    void Start()
    {
        MobvistaConfig.initialMVSDK(AOSAppID, MVSDKApiKey);
        Mobvista.loadRewardedVideoPluginsForAdUnits(new string[] { AOSUnitID, IOSUnitID });
        Mobvista.requestRewardedVideo(AOSUnitID);

    }

    // 실제 광고 띄우기
    public void ShowRewardedAd()
    {
        // When no video is ready, nothing happens: no popup appears and no new request is made.
        if (Mobvista.isVideoReadyToPlay(AOSUnitID))
            Mobvista.showRewardedVideo(AOSUnitID, "1", "1");
    }

    private void onRewardedVideoClosedEvent(MobvistaManager.MVRewardData rewardData)
    {
        if (rewardData.converted)
            _adManager.Reward();
        else
            _popUpManager.FailPopUp(0);
    }
}

/*
 * Each ConutAdNum call shows the interstitial only if a roll under NaNooManager's _admobRate
 * passes, _pay is false, and a second roll under _adPopUpRate passes. _adPopUpRate follows the
 * first chapter's best stage until it is 50 or more, then stops changing; for example, best stage
 * 20 with rate 100 gives a 20% chance.
 */
using UnityEngine;

public class ClickBtnCount : MonoBehaviour
{
    public NaNooManager _naNooManager;
    public Generator _generator;
    private ADMob _adMob;

    // 고액결제자일 경우 블라인드 제거
    public bool _pay = false;
    private int _adPopUpRate;

    void Start()
    {
        _adMob = GetComponent<ADMob>();
        
        if (_generator._chapterMaxStage[0] > 49)
        {
            _adPopUpRate = 50;
        }
    }

    public void ConutAdNum()
    {
        if (_adPopUpRate < 50)
        {
            _adPopUpRate = _generator._chapterMaxStage[0];
        }

        if (Random.Range(0, 100) < _naNooManager._admobRate && _pay.Equals(false))
        {
            if (Random.Range(0, 100) < _adPopUpRate)
            {
                _adMob.ShowInterstitialAd();
            }
        }
    }
}

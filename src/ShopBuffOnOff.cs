/*
 * Extends the buff countdown for a shop buff. Each second it copies the MM:SS text into the
 * matching popup timer and into the shop label, but only while each of them is visible. Once fewer
 * than _disCountBuffTime seconds remain, it opens the shop buff popup if that popup is not already
 * open. When the time runs out, it ends the buff and then calls Init on the shop buff.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShopBuffOnOff : BuffOnOff
{
    public float _disCountBuffTime = 180;
    public PopUpManager _popUpManager;
    public ShopBuff _shopBuff;
    GameObject _buffDiscountPopUp;
    public Text _shopText;
    private readonly WaitForSeconds delaytime = new WaitForSeconds(1);
    public int _typeNum;

    private void Awake()
    {
        // _typeNum indexes both _buffPopUp and _buffTimerText, so both lists must share the same
        // order.
        _buffDiscountPopUp = _popUpManager._buffPopUp[_typeNum].gameObject;
    }

    protected override IEnumerator AutoTimerCountCoroutine()
    {
        // Rounding keeps the seconds shown as whole numbers.
        _remainTime = Mathf.Round(_remainTime);
        while (true)
        {
            float min = Mathf.Floor(_remainTime / 60);
            float sec = _remainTime % 60;

            _timerCountText.text = string.Format("{0:D2}:{1:D2}", (int)min, (int)sec);
            if (_buffDiscountPopUp.activeInHierarchy) _popUpManager._buffTimerText[_typeNum].text = _timerCountText.text;
            if (_shopText.gameObject.activeInHierarchy) _shopText.text = _timerCountText.text;
            _remainTime--;
            yield return delaytime;
            if (_remainTime < _disCountBuffTime)
            {
                if (!_shopBuff._popUpOpen) _shopBuff.StartPopUp();
                if(_remainTime < 0)
                {
                    break;
                }
            }

        }

        // AdBuffEnd runs before the shop buff is re-initialised.
        AutoStart();
        _shopBuff.Init();
    }
}

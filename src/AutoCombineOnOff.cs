/*
 * On countdown expiry, resets the timer and auto-combines the current tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoCombineOnOff : AutoMakeOnOff
{
    protected override void AutoStart()
    {
        _remainTime = _delayTime;
        _gameManager.AutoCombineButton(_gameManager._curTap);
    }
}

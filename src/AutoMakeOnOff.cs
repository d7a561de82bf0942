/*
 * Runs a once-per-second countdown while the component is enabled, showing the remaining time as
 * MM:SS. When it drops below one, AutoStart reloads the delay and asks the game manager to
 * auto-make on the current tab. Subclasses change what expiry does by overriding AutoStart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoMakeOnOff : MonoBehaviour
{
    public GameManager _gameManager;
    public Text _timerCountText;
    public float _delayTime;
    public float _remainTime;
    private readonly WaitForSeconds waitTime = new WaitForSeconds(1);

    protected virtual void OnEnable()
    {
        StartCoroutine(AutoTimerCountCoroutine());
    }

    protected virtual IEnumerator AutoTimerCountCoroutine()
    {
        while (true)
        {
            float min = Mathf.Floor(_remainTime / 60); // 몫
            float sec = _remainTime % 60; // 나머지
            _timerCountText.text = string.Format("{0:D2}:{1:D2}", (int)min, (int)sec);

            // The decrement comes after the display, so a remaining time of 3 shows 00:03, 00:02
            // and 00:01, and the check after the third wait fires.
            _remainTime--;
            yield return waitTime;
            if (_remainTime < 1)
            {
                AutoStart();
                // The coroutine ends after one expiry, and only a new OnEnable starts the next
                // countdown.
                break;
            }
        }
    }

    protected virtual void AutoStart()
    {
        _remainTime = _delayTime;
        _gameManager.AutoMakeButton(_gameManager._curTap);
    }
}

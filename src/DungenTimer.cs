/*
 * Counts down the special-stage time once per second. It shows the time as mm:ss in the stage text
 * and writes each remainder back to StageManager, then calls EndDungen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DungenTimer : MonoBehaviour 
{
    private WaitForSeconds timerTime = new WaitForSeconds(1f);

    public StageManager _stageManager;
    public float _remainTime;

    private void OnEnable()
    {
        // Flooring keeps the countdown on whole seconds.
        _remainTime = Mathf.Floor(_stageManager._specialRemainTime);
        StartCoroutine(TimerCountCoroutine());
    }

    private IEnumerator TimerCountCoroutine()
    {
        do
        {
            float minute = Mathf.Floor(_remainTime / 60);
            // For example, 125 seconds shows as 02:05.
            float seconds = _remainTime % 60;
            _stageManager._stageText.text =
                string.Format("{0:D2}:{1:D2}", (int)minute, (int)seconds);

            yield return timerTime;
            // The loop continues while the remainder is at least 0, so 00:00 stays on screen for
            // one second. The value then drops to -1 and is clamped to 0 below.
            _remainTime--;
            _stageManager._specialRemainTime = _remainTime;
        }
        while (_remainTime >= 0);

        _remainTime = 0;
        _stageManager._specialRemainTime = _remainTime;

        _stageManager.EndDungen();
    }
}

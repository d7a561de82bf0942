/*
 * Runs the warrior's time bar in a boss fight. Each enable refills both bars and drains the
 * warrior bar over _limitTime seconds. When the bar is empty, StageBack is raised if the boss
 * still has health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossTimer : MonoBehaviour
{
    public double _bossHp;

    public float _limitTime;

    public Image _bossHpBar;
    public Image _warriorHpBar;

    public delegate void StageBackEventHandler();
    public static event StageBackEventHandler StageBack;

    private void OnEnable()
    {
        _warriorHpBar.fillAmount = 1f;
        _bossHpBar.fillAmount = 1f;

        StartCoroutine(WarriorHpCoroutine());
    }

    private IEnumerator WarriorHpCoroutine()
    {
        float delayTime = _limitTime;

        do
        {
            yield return null;
            // Subtracting deltaTime / delayTime each frame empties the bar in about delayTime
            // seconds. The limit is read once, so changing _limitTime does not affect a drain
            // already running.
            _warriorHpBar.fillAmount -= Time.deltaTime / delayTime;

        } while (_warriorHpBar.fillAmount > 0f);

        if (_bossHp != 0)
        {
            StageBack.Invoke();
        }
    }
}

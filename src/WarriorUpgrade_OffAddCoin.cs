/*
 * Computes an offline coin reward from the time spent away and offers it in a popup. The first
 * Upgrade call uses the time from TimeLoadEvent, and later calls use the time from
 * PauseOnLoadEvent. NewsPopUpEnd schedules that first call one second later, and each pause-load
 * event runs Upgrade directly. ClickGet then adds the stored _totalCoin, doubled when ad is true.
 */
using System;
using UnityEngine;

public class WarriorUpgrade_OffAddCoin : WarriorUpgrade_AddCoin
{
    StageManager _stageManager;

    float _firstTime;
    float _pauseTime;
    double _totalCoin;
    bool _first = true;

    protected override void Awake()
    {
        base.Awake();

        ParentComponent parent = transform.root.GetComponent<ParentComponent>();

        _stageManager = parent._stageManager;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        SaveLoadData.TimeLoadEvent += TimeLoad;
        SaveLoadData.PauseOnLoadEvent += PauseTimeLoad;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        SaveLoadData.TimeLoadEvent -= TimeLoad;
        SaveLoadData.PauseOnLoadEvent -= PauseTimeLoad;
    }

    protected override void Upgrade(bool load)
    {
        float totalTime = 0;

        // The first call consumes _firstTime and clears _first whether or not it computes a
        // reward, so the popup check below passes on that call as well.
        if (_first)
        {
            totalTime = _firstTime;
            _first = false;
        }
        else
        {
            totalTime = _pauseTime;
        }

        if (load)
        {
            if (totalTime > 60)
            {
                // Away time in minutes is capped at one day (1440); under one minute nothing is
                // computed.
                float totalMin = totalTime / 60;
                if (totalMin > 1440)
                    totalMin = 1440;

                // chapSum is 1+2+...+(chapter-1); with chapter 3 and a chapter max stage of 50,
                // the stage index is 100*3 + 3*50 = 450.
                int chapSum = 0;
                int curChap = _stageManager._chapNum;
                for (int a = 1; a < curChap; a++)
                {
                    chapSum += a;
                }
                int stage = 100 * chapSum + curChap * _generator._chapterMaxStage[(curChap - 1)];

                double calcul = Math.Pow(1.048, stage - 1);

                double price = Math.Round(30 * calcul * curChap);

                //"minTotalCoin": "30 * 1.048^totalStage * curChapNum
                price = Math.Round(price * (1 + 0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1] + _gameManager._rewardCoin)));
                // Per minute the reward is 15% of the boosted price, raised 10% per level and then
                // tripled; 10 minutes at price 100 and level 2 give 10*100*0.15*1.2*3 = 540.
                _totalCoin = totalMin * price * 0.15 * (1 + 0.1 * _curLevel);
                _totalCoin *= 3;
                _totalCoin = Math.Round(_totalCoin);

                if(!_first)_popUpManager.OffLineRewardPopUp(_bigNumber.ChangeBigNumber(_totalCoin));
            }
        }
    }

    public void ClickGet(bool ad)
    {
        int num = 0;
        if (ad)
        {
            _gameManager._coin += _totalCoin * 2;
            num = 5;
        }
        else
        {
            _gameManager._coin += _totalCoin;
            num = 3;
        }

        _gameManager.StartItemMoveAniCoroutine(num, _gameManager._boxCoinPrefab[_gameManager._PrefabNum], _gameManager._boxCoinPrefab[_gameManager._PrefabNum].transform.position, "Move", "LastMove");
    }

    protected override void Load(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum)) _curLevel = es2data.Load<int>(_saveName + _saveNum);

        _curLevelText.text = _curLevel.ToString();

        CheckMaxLevel();
    }

    void TimeLoad(ES2Data es2data, float time)
    {
        _firstTime = time;
    }

    void PauseTimeLoad(ES2Data es2data, float time)
    {
        if(!_first)
        {
            _pauseTime = time;
            Upgrade(true);
        }
    }

    public void NewsPopUpEnd()
    {
        if(_first)
        {
            Invoke("ShowPopUp", 1f);
        }
    }

    void ShowPopUp()
    {
        Upgrade(true);
    }
}

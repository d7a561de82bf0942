/*
 * Unlockable timed mode whose level sets the cooldown of a shared AutoMakeOnOff timer. Level 0
 * means locked; CheckOpen unlocks it at level 1 and zeroes the remaining time, and each coin
 * purchase moves _delayTime by _calculNumFloat. TimeLoad takes the elapsed time off the saved
 * remaining time. Save stores the level alone.
 */
using UnityEngine;
using JsonFx.Json;
using System;

public class WarriorUpgrade_CrazyMode : Upgrade_Auto
{
    public float _initDataFloat;
    public float _calculNumFloat;
    public float _priceFloat;
    public GameObject _lockBtn;

    public void CheckOpen()
    {
        _lockBtn.SetActive(false);
        _curLevel = 1;
        _curLevelText.text = _curLevel.ToString();
        CheckMaxLevel();
        Save();
        _autoMakeOnOff._remainTime = 0;
    }

    protected override void CheckMaxLevel()
    {
        // Level 0 hides the purchase controls but still shows the level-0 price, 10*_priceFloat^0
        // = 10.
        if (_curLevel.Equals(0))
        {
            _totalBtn.SetActive(false);
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);
        }
        else
        {
            _totalBtn.SetActive(true);
            _lockBtn.SetActive(false);
            // At max level the next-value text shows the current level's delay and the
            // current-value text is hidden, leaving a single number.
            if (_curLevel.Equals(_maxLevel))
            {
                _priceText.text = "Max";

                _nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel - 1) * _calculNumFloat);
                _curInfoText.enabled = _buyBtn.interactable = false;
            }
            else
            {
                PriceCalculate();
                _priceText.text = _bigNumber.ChangeBigNumber(_price);

                // Level n maps to _initDataFloat + (n-1)*_calculNumFloat, so level 1 gives the
                // initial value; with init 10 and step 2, level 3 gives 14.
                _curInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel - 1) * _calculNumFloat);
                _nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
            }
        }
    }

    public override void CheckPrice()
    {
        if (_gameManager._coin >= _price)
        {
            _soundManager._upgrade.PlaySound();

            if (_fxObjPool != null) _fxObjPool.ShowFx(_upGradeTr);

            _gameManager._coin -= _price;
            _gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);
            _curLevel++;
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            Upgrade(false);

            _checkPriceColor.CheckColor(_checkPriceColor._buyColor, _checkPriceColor._notBuyColor);
            Save();
        }
        else if (_gameManager._coin < _price)
        {
            _popUpManager.CautionPopUp(0);
        }
    }

    protected override void PriceCalculate()
    {
        // Price is 10*_priceFloat^level rounded; with _priceFloat 2 at level 3 that is 80.
        double calcul = Math.Pow(_priceFloat, _curLevel);
        _price = Math.Round(10 * calcul);
    }

    protected override void Upgrade(bool load)
    {
        _autoMakeOnOff._delayTime = _initDataFloat + (_curLevel - 1) * _calculNumFloat;
        // The timer object is cycled only when the remaining time has reached or passed the new
        // delay.
        if (_autoMakeOnOff._remainTime >= _autoMakeOnOff._delayTime)
        {
            // 시간을 한번 껐다가 켜서 다시 로딩
            _timerBtn.SetActive(false);
            _timerBtn.SetActive(true);
        }
    }

    protected override void CheckColor(Color buyColor, Color notBuyColor)
    {

        if (_buyBtnImage != null)
        {
            if (_gameManager._coin >= _price)
            {
                _buyBtnImage.color = buyColor;
            }
            else
            {
                _buyBtnImage.color = notBuyColor;
            }
        }
    }

    protected override void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
    }

    protected override void TimeLoad(ES2Data es2data, float time)
    {
        if (_curLevel != 0)
        {
            _autoMakeOnOff._delayTime = _initDataFloat + (_curLevel - 1) * _calculNumFloat;

            if (es2data.TagExists(_saveName + _saveNum + "RT")) _autoMakeOnOff._remainTime = es2data.Load<float>(_saveName + _saveNum + "RT");

            // Elapsed time is subtracted and floored, so 90.7 remaining after 30 elapsed gives 60;
            // elapsed time at or past the remaining time gives 0.
            if (time < _autoMakeOnOff._remainTime)
            {
                _autoMakeOnOff._remainTime = Mathf.Floor(_autoMakeOnOff._remainTime - time);
            }
            else
            {
                _autoMakeOnOff._remainTime = 0;
            }

            // A remaining time longer than the current delay is treated as finished.
            if(_autoMakeOnOff._remainTime > _autoMakeOnOff._delayTime)
            {
                _autoMakeOnOff._remainTime = 0;
            }
        }
    }
}

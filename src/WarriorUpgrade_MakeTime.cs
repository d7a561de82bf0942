/*
 * Coin-priced float upgrade whose value, _initDataFloat + level * _calculNumFloat, becomes the
 * game manager's default make time. When _makeTime is set, the values shown are reduced by the
 * summed percentages of starter, master and artifact speed. Otherwise they are shown unchanged
 * with at most two decimals. The price is 10 * 1.688^level. Subclasses reuse the display and
 * purchase steps and override Upgrade and PriceCalculate.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MakeTime : WarriorUpgrade
{
    public int _maxLevel;
    public float _initDataFloat;
    public float _calculNumFloat;
    public Text _priceText;
    public Button _buyBtn;
    public bool _makeTime;

    protected virtual void Start()
    {
        _buyBtnImage = _buyBtn.GetComponent<Image>();
    }

    public void CalCulText()
    {
        // Public entry point that refreshes the price and info texts outside of a purchase.
        CheckMaxLevel();
    }

    protected override void CheckMaxLevel()
    {
        if (_curLevel.Equals(_maxLevel))
        {
            _priceText.text = "Max";

            if (_makeTime)
            {
                // At max the value is shown with the speed bonus reduction, as below it.
                float nextData = (_initDataFloat + (_curLevel * _calculNumFloat)) * (1- (0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _gameManager._artifactSpeed)));
                _nextInfoText.text = string.Format("{0:0.###}", nextData);
            }
            else
            {
                _nextInfoText.text = string.Format("{0:0.##}", (_initDataFloat + (_curLevel * _calculNumFloat)));
            }
            _curInfoText.enabled = _buyBtn.interactable = false;
        }
        else
        {
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);

            if (_makeTime)
            {
                float curData = (_initDataFloat + (_curLevel * _calculNumFloat));
                float nextData = (_initDataFloat + ((_curLevel + 1) * _calculNumFloat));
                // For example, data 2.0 with speeds 10 + 5 + 5 gives 2.0 * (1 - 0.2) = 1.6; the
                // reduction affects only these texts.
                float curNum = curData * (1- (0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _gameManager._artifactSpeed)));
                float nextNum = nextData * (1- (0.01f * (_playerState._starterSpeed + _playerState._masterSpeed + _gameManager._artifactSpeed)));

                _curInfoText.text = string.Format("{0:0.###}", curNum);
                _nextInfoText.text = string.Format("{0:0.###}", nextNum);
            }
            else
            {
                _curInfoText.text = string.Format("{0:0.##}", (_initDataFloat + (_curLevel * _calculNumFloat)));
                _nextInfoText.text = string.Format("{0:0.##}", (_initDataFloat + ((_curLevel + 1) * _calculNumFloat)));
            }
           
        }
    }

    public override void CheckPrice()
    {
        // Coins pay here; a shortage shows CautionPopUp(0).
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
        else
        {
            _popUpManager.CautionPopUp(0);
        }
    }

    protected virtual void PriceCalculate()
    {
        // Level 0 costs 10, level 1 rounds 16.88 to 17, and level 2 rounds 28.49 to 28.
        double calValue = System.Math.Pow(1.688, _curLevel);
        _price = System.Math.Round(10 * calValue);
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

    protected override void Upgrade(bool load)
    {
            // The unreduced value is stored; during a load, Upgrade(true) only stores it and
            // MakeSpeedCalculate is not called.
            _gameManager._defaultMakeTime = (_initDataFloat + (_curLevel * _calculNumFloat));
        if (!load) 
            _gameManager.MakeSpeedCalculate();
    }

    protected override void Save()
    {
        // Saves coins rather than diamonds together with the level.
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._coin, _saveFileName + "Coin");
    }
}

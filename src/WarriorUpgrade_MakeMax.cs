/*
 * Coin-priced integer upgrade that sets the game manager's make count to _initData + level and
 * updates its label. The price grows as 10 * 5.3^level, and a purchase saves the level together
 * with the coin balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_MakeMax : WarriorUpgrade_Int
{

    public override void CheckPrice()
    {
        // Coins pay for this upgrade; a shortage shows CautionPopUp(0).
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

    protected override void PriceCalculate()
    {
        double calValue = System.Math.Pow(5.3, _curLevel);
        // Level 0 costs 10, level 1 costs 53, and level 2 rounds 280.9 to 281.
        _price = System.Math.Round(10 * calValue);
    }

    protected override void CheckColor(Color buyColor, Color notBuyColor)
    {
        if (_buyBtnImage != null)
        {
            // Judged against coins, matching CheckPrice.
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
        _gameManager._makeNum = _initData + _curLevel;
        _gameManager._makeNumText.text = _gameManager._makeNum.ToString();
    }

    protected override void Save()
    {
        ES2.Save(_curLevel, _saveFileName + _saveName + _saveNum);
        ES2.Save(_gameManager._coin, _saveFileName + "Coin");
    }
}

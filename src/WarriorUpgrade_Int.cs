/*
 * Integer upgrade: the info texts show _initData + level * _calculNum for the current and the next
 * level. The price defaults to 10 * (level + 1). At _maxLevel the price reads Max and buying is
 * switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarriorUpgrade_Int : WarriorUpgrade
{
    public int _initData;
    public int _calculNum;
    public int _maxLevel;
    public Text _priceText;
    public Button _buyBtn;

    protected virtual void Start()
    {
        _buyBtnImage = _buyBtn.GetComponent<Image>();
    }

    protected override void CheckMaxLevel()
    {
        if (_curLevel.Equals(_maxLevel))
        {
            _priceText.text = "Max";
            // At max, only the next-info text is refreshed, and it shows the current level's
            // value.
            _nextInfoText.text = (_initData + (_curLevel * _calculNum)).ToString();
            _curInfoText.enabled = _buyBtn.interactable = false;
        }
        else
        {
            PriceCalculate();
            _priceText.text = _bigNumber.ChangeBigNumber(_price);
            _curInfoText.text = (_initData + (_curLevel * _calculNum)).ToString();
            _nextInfoText.text = (_initData + ((_curLevel + 1) * _calculNum)).ToString();
        }
    }

    protected virtual void PriceCalculate()
    {
        _price = 10 * (_curLevel + 1);
    }
}

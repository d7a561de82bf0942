/*
 * Writes _calculNum times the level into the shared fast-make rate array at the index given by
 * _number, and shows float values in its info texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_16 : Artifact_00
{
    public int _number;

    protected override void CheckMaxLevel()
    {
        if (_curLevel >= _maxLevel)
        {
            _curLevelText.text = "Max";
            // At max level, the final value moves into the next-info text and the current-info
            // text is hidden.
            _nextInfoText.text = string.Format("{0:0.##}", _initDataFloat + _curLevel * _calculNumFloat);
            _curInfoText.enabled = false;
            return;
        }
        
        // Values print with up to two decimals: with _initDataFloat 1, _calculNumFloat 0.05 and
        // level 3, current shows 1.15 and next shows 1.2.
        _curInfoText.text = string.Format("{0:0.##}", _initDataFloat + _curLevel * _calculNumFloat);
        _nextInfoText.text = string.Format("{0:0.##}", _initDataFloat + (_curLevel+1) * _calculNumFloat);

    }

    protected override void Upgrade(bool load)
    {
        _gameManager._makeFastRateArt[_number] = _calculNum * _curLevel;
    }
}

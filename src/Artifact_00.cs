/*
 * Artifact whose per-level value is a float. Both labels show _initDataFloat plus level times
 * _calculNumFloat to one decimal; for example, 1.5 and 0.5 at level 2 show 2.5 now and 3 next.
 * Applying it sets the generator's crazy-mode rate to the raw level.
 */
using UnityEngine;

public class Artifact_00 : Artifact_03
{
    public float _initDataFloat, _calculNumFloat;

    protected override void CheckMaxLevel()
    {
        if (_curLevel >= _maxLevel)
        {
            _curLevelText.text = "Max";
            _nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
            _curInfoText.enabled = false;
        }
        else
        {
            _curInfoText.text = string.Format("{0:0.#}", _initDataFloat + _curLevel * _calculNumFloat);
            _nextInfoText.text = string.Format("{0:0.#}", _initDataFloat + (_curLevel + 1) * _calculNumFloat);
        }
    }

    protected override void Upgrade(bool load)
    {
        _generator._crazyModeRate = _curLevel;
    }
}

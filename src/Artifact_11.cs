/*
 * Sets coin rate slot 1 to _calculNum times the level, so 2 at level 5 gives 10, and recomputes
 * monster coins except while loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Artifact_11 : Artifact_03
{
    protected override void Upgrade(bool load)
    {
        _gameManager._getCoinRate[1] = _calculNum * _curLevel;

        if (load == false)
        {
            _generator.MonsterCoinCalculate();
        }
        
    }
}

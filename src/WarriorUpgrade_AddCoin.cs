/*
 * Coin-rate upgrade: each level adds _calculNum to the first coin-rate slot, and outside loading
 * it asks the root's Generator to recompute monster coins.
 */
using UnityEngine;

public class WarriorUpgrade_AddCoin : WarriorUpgrade_MakeBonus
{
    protected Generator _generator;

    protected override void Awake()
    {
        base.Awake();

        ParentComponent parent = transform.root.GetComponent<ParentComponent>();

        _generator = parent._generator;
    }

    protected override void Upgrade(bool load)
    {
        _gameManager._getCoinRate[0] = _calculNum * _curLevel;

        if (!load)_generator.MonsterCoinCalculate();
    }
}

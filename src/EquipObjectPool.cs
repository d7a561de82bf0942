using UnityEngine;

/// <summary>
/// Pool for board items and pets (the store is shared, see ObjectPool in CObjectPool.cs).
/// </summary>
public class EquipObjectPool : ObjectPool
{
    public static EquipObjectPool current;

    protected override void Awake()
    {
        base.Awake();
        current = this;
    }
}

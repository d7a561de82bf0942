using UnityEngine;

/// <summary>
/// Pool for monsters and bosses (the store is shared, see ObjectPool in CObjectPool.cs).
/// </summary>
public class MonObjectPool : ObjectPool
{
    public static MonObjectPool current;

    protected override void Awake()
    {
        base.Awake();
        current = this;
    }
}

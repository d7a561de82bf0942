using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool for effects, damage numbers, goblin bags and star items.
/// </summary>
public class CObjectPool : ObjectPool
{
    public static CObjectPool current;

    protected override void Awake()
    {
        base.Awake();
        current = this;
    }
}

/// <summary>
/// The work of the three pools. An instance is free again once it is inactive: put back through
/// PoolObject (tagged "ObjPool" and kept under its pool, out of the boards the game scans), or
/// switched off by its own animation, as effects are. While in use it wears its prefab's tag. The
/// instances are shared, because an object may come back through another pool than the one that
/// made it (EquipStar pools the item a star lands on through CObjectPool).
/// </summary>
public abstract class ObjectPool : MonoBehaviour
{
    private static readonly Dictionary<GameObject, List<GameObject>> _made = new Dictionary<GameObject, List<GameObject>>();

    // Inactive holder: a clone made under it does not wake before its caller activates it.
    private Transform _store;

    protected virtual void Awake()
    {
        // A new scene starts with no instances.
        _made.Clear();

        _store = new GameObject("Pooled").transform;
        _store.SetParent(transform, false);
        _store.gameObject.SetActive(false);
    }

    /// <summary>
    /// An inactive instance of prefab, under this pool; the caller sets position and parent, then
    /// activates it before it asks for the next one.
    /// </summary>
    public GameObject GetObject(GameObject prefab)
    {
        List<GameObject> list;
        if (!_made.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            _made[prefab] = list;
        }

        // Destroyed instances drop out.
        list.RemoveAll(o => o == null);
        foreach (GameObject obj in list)
        {
            if (obj.activeSelf) continue;

            obj.tag = prefab.tag;
            obj.transform.SetParent(transform);
            return obj;
        }

        GameObject made = Instantiate(prefab, _store);
        made.SetActive(false);
        made.transform.SetParent(transform);
        list.Add(made);
        return made;
    }

    public void PoolObject(GameObject obj)
    {
        obj.SetActive(false);
        obj.tag = "ObjPool";
        obj.transform.SetParent(_store);
    }
}

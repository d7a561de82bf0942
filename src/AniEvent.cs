using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timed events of two animated objects. On the new-equipment popup: once the popup has opened
/// (_equipTime), or sooner if it is closed, the warrior takes the new equipment. On a damage number:
/// it goes back to CObjectPool after _poolTime.
/// </summary>
public class AniEvent : MonoBehaviour
{
    public Text _dmgText;

    // Damage numbers: seconds on screen; 0 keeps the object (the popup).
    public float _poolTime;
    // Equip popup: seconds of its opening animation.
    public float _equipTime = 1f;

    private EquipWeapon _ew;
    private int _level;
    private Sprite _sp;
    // Tells a waiting coroutine whether its event is still the current one.
    private int _eventNum;

    private void OnEnable()
    {
        if (_poolTime > 0) StartCoroutine(PoolCoroutine(++_eventNum));
    }

    private void OnDisable()
    {
        EquipEventEnd();
    }

    public void EquipEventStart(EquipWeapon ew, int level, Sprite sp)
    {
        // A change still waiting from the previous popup happens now.
        EquipEventEnd();

        _ew = ew;
        _level = level;
        _sp = sp;
        StartCoroutine(EquipCoroutine(++_eventNum));
    }

    private IEnumerator EquipCoroutine(int eventNum)
    {
        yield return new WaitForSeconds(_equipTime);
        if (eventNum == _eventNum) EquipEventEnd();
    }

    private void EquipEventEnd()
    {
        if (_ew == null) return;
        EquipWeapon ew = _ew;
        _ew = null;
        ew.ChangeEquip(_level, _sp);
    }

    private IEnumerator PoolCoroutine(int eventNum)
    {
        yield return new WaitForSeconds(_poolTime);
        if (eventNum == _eventNum && gameObject.activeInHierarchy) CObjectPool.current.PoolObject(gameObject);
    }
}

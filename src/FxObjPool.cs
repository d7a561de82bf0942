/*
 * Reuses a ring of Animator effects: ShowFx moves the next one under tr at its local origin and
 * triggers Start, with the index cycling 0 to 4 and then wrapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class FxObjPool : MonoBehaviour
{
    Vector2 _localTr = new Vector2(0, 0);

    public Animator[] _fxAni;
    private int _countNum;

    public void ShowFx(Transform tr)
    {
        _fxAni[_countNum].gameObject.transform.SetParent(tr);
        _fxAni[_countNum].gameObject.GetComponent<RectTransform>().localPosition = _localTr;
        _fxAni[_countNum].gameObject.SetActive(true);
        _fxAni[_countNum].SetTrigger("Start");
        _countNum++;
        if (_countNum > 4) { _countNum = 0; }
    }
}

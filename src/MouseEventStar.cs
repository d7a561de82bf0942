/*
 * Handles dropping a dragged star item. It scans colliders within its own radius in list order: a
 * Pocket sends it back to that bag, and another object with the same tag gets passed to
 * _equip.DeleteObject if the current tab is below its placement limit.
 */
using UnityEngine;

public class MouseEventStar : MouseEventEquip
{
    public override void OnMouseUp()
    {
        _mouseButtonDown = false;
        _sr.sortingOrder = 0;

        // The result includes this object's own collider, which is why the same-tag branch skips
        // gameObject.
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, _collider2D.radius);
        for (int i = 0; i < col.Length; ++i)
        {
            if (col[i].gameObject.CompareTag("Pocket"))
            {
                Bag bag = col[i].gameObject.GetComponent<Bag>();
                _pocketNum = bag._bagNum;
                bag.InPocket();
                MoveEvent();
                // The first matching collider wins, so a pocket listed after a same-tag item is
                // never reached.
                return;
            }
            else if ((col[i].gameObject.CompareTag(gameObject.tag))
                && (col[i].gameObject != gameObject))
            {
                //증폭 장착 아이템 개수 초과 방지, 이 코드가 없으면 테두리 위에 2개의 증폭이 장착되고 tutorial Manager에서 문제 발생
                if (_gameManager._curPutNum[_gameManager._curTap] < _gameManager._maxPutNum)
                {
                    _col2D = col[i];
                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    _equip.DeleteObject(_gameManager._curTap, _tearLevel, gameObject, _col2D.gameObject, mousePos, false);
                    return;
                }
                else
                {
                    // There is no return here, so the loop keeps scanning and a later Pocket
                    // collider can still take the item.
                    _popUpManager.CautionPopUp(2);
                }
            }
        }
    }
}

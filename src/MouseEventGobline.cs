using UnityEngine;

/// <summary>
/// Goblin bag on a board: a tap opens it into an item of the tier it holds.
/// </summary>
public class MouseEventGobline : MonoBehaviour
{
    public int _tearLevel;

    private void OnMouseDown()
    {
        ParentComponent pc = transform.root.GetComponent<ParentComponent>();
        // The bag lies on the open tab's board; on a full board it stays, with caution 2 (as a star).
        if (pc._gameManager._curPutNum[pc._gameManager._curTap] < pc._gameManager._maxPutNum)
            pc._equipStar.ClickGoblineBag(pc._gameManager._curTap, _tearLevel, gameObject, transform.position);
        else
            pc._popUpManager.CautionPopUp(2);
    }
}

using UnityEngine;

/// <summary>
/// Drag and drop of a board item. Released over a bag, it goes into that bag's pocket; over an
/// item of the same tag and tier, the two merge through the board; elsewhere it stays where it was
/// dropped, which becomes its home.
/// </summary>
public class MouseEventEquip : MonoBehaviour
{
    public int _tearLevel;
    public double _power;
    public int _pocketNum;
    public bool _autoMoving;

    // Vertical drag limits of the board.
    public float _moveYPosUp;
    public float _moveYPosDown;

    // Home while its pocket is shown, and the spot 15 units left where it waits while it is not.
    public Vector2 _oriPos;
    public Vector2 _movePos;

    protected bool _mouseButtonDown;
    protected SpriteRenderer _sr;
    protected CircleCollider2D _collider2D;
    protected Collider2D _col2D;
    protected GameManager _gameManager;
    protected EquipWeapon _equip;
    protected PopUpManager _popUpManager;

    private void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
        _collider2D = GetComponent<CircleCollider2D>();
    }

    /// <summary>
    /// A pooled item may come back from an auto merge, so its flags start clear.
    /// </summary>
    private void OnEnable()
    {
        _autoMoving = false;
        _mouseButtonDown = false;
        FindManagers();
    }

    private void OnMouseDown()
    {
        FindManagers();
        _mouseButtonDown = true;
        // Drawn above the other items while dragged.
        _sr.sortingOrder = 10;
        _oriPos = transform.position;
        _movePos = new Vector2(_oriPos.x - 15, _oriPos.y);
    }

    private void OnMouseDrag()
    {
        if (!_mouseButtonDown) return;

        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (pos.y > _moveYPosUp) { pos = new Vector2(pos.x, _moveYPosUp); }
        else if (pos.y < _moveYPosDown) { pos = new Vector2(pos.x, _moveYPosDown); }
        transform.position = pos;
    }

    /// <summary>
    /// The first bag or matching item under the item decides, as in MouseEventStar. A drop onto an
    /// auto-moving item goes to the board too, whose DeleteObject cancels the auto merge; the top tier
    /// has nothing to merge into.
    /// </summary>
    public virtual void OnMouseUp()
    {
        _mouseButtonDown = false;
        _sr.sortingOrder = 0;

        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, _collider2D.radius);
        for (int i = 0; i < col.Length; ++i)
        {
            GameObject other = col[i].gameObject;
            if (other.CompareTag("Pocket"))
            {
                Bag bag = other.GetComponent<Bag>();
                _pocketNum = bag._bagNum;
                bag.InPocket();
                MoveEvent();
                return;
            }
            else if (other != gameObject && other.CompareTag(gameObject.tag))
            {
                MouseEventEquip otherEquip = other.GetComponent<MouseEventEquip>();
                if (otherEquip != null && otherEquip._tearLevel == _tearLevel && _tearLevel < _equip._maxTearLevel)
                {
                    _col2D = col[i];
                    _equip.DeleteObject(_gameManager._curTap, _tearLevel, gameObject, other, transform.position, false);
                    return;
                }
            }
        }

        _oriPos = transform.position;
        _movePos = new Vector2(_oriPos.x - 15, _oriPos.y);
    }

    /// <summary>
    /// After a drop on a bag: an item now in another pocket leaves the view, one dropped on the
    /// shown pocket's bag goes back home.
    /// </summary>
    protected void MoveEvent()
    {
        transform.position = _pocketNum != _gameManager._curPocket ? _movePos : _oriPos;
    }

    /// <summary>
    /// Pooled items are parented by their callers, so the managers come from the scene root. The
    /// item belongs to the open tab's board (as MouseEventStar assumes); a star (tier 0) is merged
    /// by the star board.
    /// </summary>
    private void FindManagers()
    {
        ParentComponent pc = transform.root.GetComponent<ParentComponent>();
        _gameManager = pc._gameManager;
        _popUpManager = pc._popUpManager;
        _equip = _tearLevel == 0 ? pc._equipStar : pc._equips[_gameManager._curTap];
    }
}

using UnityEngine;

/// <summary>
/// Sizes the mailbox's scroll content to its rows. The game's own class: the stand-in has no
/// UnityEngine.RectOffset, so this name shadows nothing.
/// </summary>
public class RectOffset : MonoBehaviour
{
    public RectTransform _content;
    public float _rowHeight = 150f;

    public void MailCount(int count)
    {
        _content.sizeDelta = new Vector2(_content.sizeDelta.x, count * _rowHeight);
    }
}

using UnityEngine;

/// <summary>
/// Shows the make-timer numbers over the warrior only while the main screen is open (MoveMain).
/// </summary>
public class ClickPlayer : MonoBehaviour
{
    public GameObject _timeNumbers;

    public void ClickShow()
    {
        _timeNumbers.SetActive(true);
    }

    public void ClickHide()
    {
        _timeNumbers.SetActive(false);
    }
}

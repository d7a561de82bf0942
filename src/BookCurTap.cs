/*
 * Whenever enabled, passes the game manager's _curTap to the click panel's ClickPanelBtn.
 */
using UnityEngine;

public class BookCurTap : MonoBehaviour
{
    public GameManager _gameManager;
    public ClickPannel _clickPannel;

    private void OnEnable()
    {
        _clickPannel.ClickPanelBtn(_gameManager._curTap);
    }
}

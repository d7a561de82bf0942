using UnityEngine;

/// <summary>
/// Tab switcher: shows one of its panels and hides the others. Panels indexed by equipment type
/// (the book's pages, the equipment tab bar) follow GameManager._curTap; on the tab bar
/// (_gameManager set) a tab also opens that board.
/// </summary>
public class ClickPannel : MonoBehaviour
{
    public GameObject[] _panels;
    public GameManager _gameManager;

    public void ClickPanelBtn(int num)
    {
        // First, so a panel that opens and asks for the current tab (BookCurTap) gets this one.
        if (_gameManager != null)
        {
            _gameManager.ClickTapBtn(num);
        }
        ShowPanel(num);
    }

    /// <summary>
    /// Option pages: 2 is the main page, and Escape goes back to it.
    /// </summary>
    public void OptionClickPanelBtn(int num)
    {
        ShowPanel(num);
    }

    private void ShowPanel(int num)
    {
        for (int i = 0; i < _panels.Length; i++)
        {
            _panels[i].SetActive(i == num);
        }
    }
}

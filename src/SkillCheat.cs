/*
 * Debug controls. ViewCheat shows or hides all the cheat buttons together. CheatSkill clears the
 * auto-make timers and then calls the star cheat.
 */
using UnityEngine;

public class SkillCheat : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the first ViewCheat shows the buttons.
    /// </summary>
    private bool _cheatShow;
    public GameObject[] _cheatBtns;
    public WarriorUpgrade_CrazyMode[] _modes;
    public WarriorUpgrade_SpeedMakeStar _star;

    public void ViewCheat()
    {
        if (_cheatShow == true)
        {
            for (int i = 0; i < _cheatBtns.Length; i++)
            {
                _cheatBtns[i].SetActive(false);
            }
            _cheatShow = false;
        }
        else
        {
            for (int i = 0; i < _cheatBtns.Length; i++)
            {
                _cheatBtns[i].SetActive(true);
            }
            _cheatShow = true;
        }
    }

    public void CheatSkill()
    {
        for (int i = 0; i < _modes.Length; i++)
        {
            // Only modes whose auto-make object is active get their remaining time set to zero,
            // and the rest are skipped.
            if (_modes[i]._autoMakeOnOff.gameObject.activeInHierarchy == true)
            {
                _modes[i]._autoMakeOnOff._remainTime = 0;
            }
        }
        _star.Cheat();
    }
}

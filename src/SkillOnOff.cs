/*
 * Turns a skill button on and off on top of the AutoMakeOnOff countdown. AutoStart clears the
 * remaining time and shows the alarm and the usable skill button. AutoClick starts a cooldown and
 * swaps to the dimmed animation button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillOnOff : AutoMakeOnOff
{
    public PlayerState _playerState;
    public WarriorUpgrade_CrazyMode _crazyMode;
    public GameObject _alram;
    public Button _skillBtn;
    public Button _aniBtn;
    private Image _btnImage;
    public int _skillNum;

    Color _oriColor = new Color(1f, 1f, 1f, 1f);
    Color _disColor = new Color(1f, 1f, 1f, 0.5f);

    private void Awake()
    {
        _btnImage = _aniBtn.GetComponent<Image>();
    }

    protected override void AutoStart()
    {
        _remainTime = 0;
        _alram.SetActive(true);
        _timerCountText.text = "Start";
        _skillBtn.enabled = true;
        _aniBtn.enabled = false;
        _btnImage.color = _oriColor;
    }

    public void AutoClick()
    {
        // Skill 0 subtracts the player's crazy-mode time and skill 1 a flat 60; for example, a
        // delay of 100 with a crazy time of 30 gives 70.
        if (_skillNum.Equals(0))
        {
            _remainTime = _delayTime - _playerState._crazyModeTime;
        }
        else if (_skillNum.Equals(1))
        {
            _remainTime = _delayTime - 60;
        }
        else
        {
            _remainTime = _delayTime;
        }


        if (_remainTime < 0) _remainTime = 0;

        _alram.SetActive(false);
        _skillBtn.enabled = false;
        _aniBtn.enabled = true;
        _btnImage.color = _disColor;
    }
}

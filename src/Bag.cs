/*
 * Button handler for a bag icon. Pressing it plays a click sound and the icon's scale animation,
 * unless this bag is already the game manager's current pocket, in which case it plays an error
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bag : MonoBehaviour
{
    public SoundManager _soundManager;
    public GameManager _gameManager;

    private Animator _animator;

    public int _bagNum;
    public GameObject _bagIcon;

    private void Awake()
    {
        _animator = _bagIcon.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        _bagIcon.SetActive(true);
    }

    public void InPocket()
    {
        if (_bagNum != _gameManager._curPocket)
        {
            _soundManager.BtnSound();
            _animator.SetTrigger("Scale");
        }
        else
            _soundManager._error.PlaySound();
    }
}

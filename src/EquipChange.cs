/*
 * Plays the box animation for a changed item: sets the box sprite, activates the box and fires its
 * Exit trigger. The Image and Animator are cached from _box in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipChange : MonoBehaviour
{
    private Image _boxImage;
    private Animator _boxAni;

    public GameObject _box;

    private void Awake()
    {
        _boxImage = _box.GetComponent<Image>();
        _boxAni = _box.GetComponent<Animator>();
    }

    public void BoxAniStart(Sprite sp)
    {
        _boxImage.sprite = sp;
        _box.SetActive(true);
        _boxAni.SetTrigger("Exit");
    }
}

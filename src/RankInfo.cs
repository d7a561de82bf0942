/*
 * Shows one ranking entry: nickname, chapter and stage texts, and three equipment images whose
 * sprite, position and size are copied in from outside. Awake caches each equipment object's Image
 * and RectTransform, so the setters must not run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankInfo : MonoBehaviour {
    
	public Text _nickNameText;
    public Text _chapText;
    public Text _stageCountText;
    public Image _idImage;

    public GameObject _wp;
    public GameObject _sd;
    public GameObject _hm;

    public Image[] _petImage;

    private Image _wpImage;
    private Image _sdImage;
    private Image _hmImage;

    private RectTransform _wpRect;
    private RectTransform _sdRect;
    private RectTransform _hmRect;

    void Awake()
    {
        _wpImage = _wp.GetComponent<Image>();
        _sdImage = _sd.GetComponent<Image>();
        _hmImage = _hm.GetComponent<Image>();

        _wpRect = _wp.GetComponent<RectTransform>();
        _sdRect = _sd.GetComponent<RectTransform>();
        _hmRect = _hm.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Copies only the sprites; the passed Images' colour, size and position are not taken.
    /// </summary>
    public void SetEquipImage(Image wp, Image sd, Image hm)
    {
        _wpImage.sprite = wp.sprite;
        _sdImage.sprite = sd.sprite;
        _hmImage.sprite = hm.sprite;
    }

    public void SetEquipPos(Vector2 wpPos, Vector2 sdPos, Vector2 hmPos)
    {
        _wpRect.anchoredPosition = wpPos;
        _sdRect.anchoredPosition = sdPos;
        _hmRect.anchoredPosition = hmPos;
    }

    /// <summary>
    /// Sets sizeDelta, not localScale, and also hides every pet image, so pets are off after any
    /// call.
    /// </summary>
    public void SetEquipScale(Vector2 wpScale, Vector2 sdScale, Vector2 hmScale)
    {
        _wpRect.sizeDelta = wpScale;
        _sdRect.sizeDelta = sdScale;
        _hmRect.sizeDelta = hmScale;

        for(int i = 0; i < _petImage.Length; ++i)
        {
            _petImage[i].gameObject.SetActive(false);
        }
    }
}

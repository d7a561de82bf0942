using UnityEngine;

/// <summary>
/// Shared references on the scene root. Every manager and board reaches the others through
/// transform.parent or transform.root, so all of them must sit under the object carrying this.
/// </summary>
public class ParentComponent : MonoBehaviour
{
    public GameManager _gameManager;
    public Generator _generator;
    public PlayerState _playerState;
    public PopUpManager _popUpManager;
    public StageManager _stageManager;
    public AdManager _adManager;
    public SoundManager _soundManager;
    public ShopManager _shopManager;
    public OptionManager _optionManager;
    public BossTimer _bossTimer;
    public EquipStar _equipStar;

    // Indexed by equipment type: 0 weapon, 1 shield, 2 helmet, 3 pet (an EquipPet).
    public EquipWeapon[] _equips;
    public WeaponBook[] _weaponBook;

    // Damage-number anchors by attack kind (0 lightning, 1 player, 2.. pets) and their two colours.
    public Transform[] _textPos;
    public Color[] _textColor;

    // Point the pets fly to when they attack.
    public Transform _targetPos;
}

/*
 * Applies damage to a monster, updates its HP bar, shows a pooled damage number and raises the
 * static MonsterDieEvent. Boss monsters use the boss timer's shared HP bar. Damaged raises the
 * event with true once per enable, guarded by _monsterDie. StageBack raises it with false when
 * BossTimer.StageBack fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterDamage : MonoBehaviour
{
    private BigNumber _bigNumber;
    private ParentComponent _parentComponent;
    private GameManager _gameManager;
    /// <summary>
    /// Damage text anchors, indexed by attackKind and copied from ParentComponent in Start.
    /// </summary>
    private Transform[] _textPos = new Transform[7];
    /// <summary>
    /// Index 0 colors normal hits at anchors 0 and 1, and index 1 colors hits at every other
    /// anchor.
    /// </summary>
    private Color[] _textColor = new Color[2];
    public BossTimer _bossTimer;

    public Animator _monsterAnimator;

    public Image _hpProgressBar;

    public bool _maxBoss;
    public int _maxBossNum;

    public double _maxHp;
    public double _curHp;

    private bool _monsterDie;

    public delegate void MonsterEventHandler(bool dieSuccess, GameObject obj);
    public static event MonsterEventHandler MonsterDieEvent;

    void Start()
    {
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _parentComponent = transform.root.GetComponent<ParentComponent>();
        _gameManager = _parentComponent._gameManager;
        _bossTimer = _parentComponent._bossTimer;

        if (gameObject.CompareTag("Boss"))
        {
            _hpProgressBar = _parentComponent._bossTimer._bossHpBar;
        }

        for (int i = 0; i < _textPos.Length; i++)
        {
            _textPos[i] = _parentComponent._textPos[i];
        }

        for (int i = 0; i < _textColor.Length; i++)
        {
            _textColor[i] = _parentComponent._textColor[i];
        }
    }

    void OnEnable()
    {
        // The die flag and the HP bar are reset on each enable, so a pooled monster can die again.
        BossTimer.StageBack += StageBack;

        if (!gameObject.CompareTag("Boss"))
        {
            _hpProgressBar.fillAmount = 1;
        }
        _monsterDie = false;
        _monsterAnimator.Play("Damage", -1, 0f);
    }

    void OnDisable()
    {
        BossTimer.StageBack -= StageBack;
    }

    public void BossTimerStart()
    {
        _bossTimer.gameObject.SetActive(true);
        _bossTimer._bossHp = _maxHp;
    }

    public void Damaged(bool cri, double damage, int attackKind = 0, PlayerState player = null)
    {
        _curHp -= damage;
        // The fill is the remaining fraction: 300 of 1200 HP gives 0.25.
        _hpProgressBar.fillAmount = (float)(_curHp / _maxHp);

        if (cri)
        {
            StartObjPool(true, _gameManager._criDmgPrefab, attackKind, damage, player);
            player._cri = false;
        }
        else
        { StartObjPool(false, _gameManager._dmgPrefab, attackKind, damage, player); }

        // _monsterDie makes any hit after death skip the event and the boss handling.
        if (_curHp <= 0 && !_monsterDie)
        {
            if (gameObject.CompareTag("Boss"))
            {
                _bossTimer.gameObject.SetActive(false);
                _gameManager.CheckFirstBossKill();
            }
            _monsterDie = true;
            MonsterDieEvent(true, gameObject);
        }
        else
        {
            // Only attack kinds 0 and 1 play the hit animation.
            if (attackKind.Equals(0) || attackKind.Equals(1))
            {
                _monsterAnimator.SetTrigger("Damage");
            }
        }
    }

    void StageBack()
    {
        MonsterDieEvent(false, gameObject);
        _bossTimer.gameObject.SetActive(false);
    }

    void StartObjPool(bool cri, GameObject prefab, int posNum, double damage, PlayerState player)
    {
        var dmgObj = CObjectPool.current.GetObject(prefab);
        dmgObj.transform.position = _textPos[posNum].position;

        var dmgObjStatus = dmgObj.GetComponent<AniEvent>();
        dmgObjStatus._dmgText.text = _bigNumber.ChangeBigNumber(damage);

        // Critical hits at anchors 0 and 1 keep the crit prefab's own color.
        if (posNum.Equals(0) || posNum.Equals(1))
        {
            if (!cri)
            {
                dmgObjStatus._dmgText.color = _textColor[0];
            }
        }
        else
        {
            dmgObjStatus._dmgText.color = _textColor[1];
        }
        dmgObj.SetActive(true);
    }
}

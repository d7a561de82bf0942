/*
 * Drives the player's fight loop and warrior selection. Static monster events bring control here:
 * an appearing monster starts approaching at the current move speed, and the attack-start event
 * switches the animator to attacking. The die event updates generator kill counts, stage progress
 * and pooling before movement resumes. Hits use _totalDamage and _criTotalDamage, which the
 * weapon-state classes write. Crazy mode adds 100 percent to attack and move speed until a timer
 * or CrazyAttackEnd ends it. The warrior panel cycles seven boxes, and switching warriors saves
 * the id through ES2.
 */
using System.Collections;
using UnityEngine;

public class PlayerState : MonoBehaviour
{
    #region event

    public delegate void PlayerEventHandler();
    public static event PlayerEventHandler AttackEvent;

    public delegate void PlayerMoveEventHandler(float speed);
    /// <summary>
    /// Raised with _moveSpeedTotal whenever the player resumes walking or move speed changes while
    /// a target exists.
    /// </summary>
    public static event PlayerMoveEventHandler MoveEvent;

    #endregion

    public GameObject _crazyModeTimer;
    public PopUpManager _popUpManager;
    public ShopManager _shopManager;
    public RectTransform _rect;
    public StageManager _stageManager;
    public Generator _generator;
    public SoundManager _soundManager;
    public GameManager _gameManager;

    public MonsterDamage _monsterDamage;
    public MonsterDamage _appearMonsterDamage;

    // speed
    public EquipWeapon[] _equipWeapon;
    public SkillOnOff[] _skillOnOff;
    public Animator[] _playerAnimator;

    public int _rewardSpeed;
    public int _starterSpeed;
    public int _masterSpeed;
    /// <summary>
    /// 100 while crazy mode is on and 0 otherwise, and it is added to both the attack and the move
    /// speed sums.
    /// </summary>
    private int _crazyModeSpeed;
    public float _moveSpeedTotal;
    public float[] _moveSpeedRate;

    public float _attackSpeed;
    public float[] _attackSpeedRate;

    /// <summary>
    /// Percent chance, out of 100, that the attack animation continues into a double attack.
    /// </summary>
    public int _doubleAttackRate;

    // crazy
    public float _crazyModeTime;
    /// <summary>
    /// Percent added to every melee hit while _crazyMode is true.
    /// </summary>
    public int _crazyModeDmgRate;

    // attack
    [HideInInspector] public bool _cri;
    [HideInInspector]
    public bool _crazyMode;

    public double _hp;
    public int _hpRate;

    public double _totalDamage;
    public double _criTotalDamage;

    public int _criticalDamage;
    /// <summary>
    /// The two entries are summed and compared with a roll out of 1000, so 15 + 35 gives a 5
    /// percent critical chance.
    /// </summary>
    public int[] _criticalRate;

    /// <summary>
    /// Chance out of 500 checked on each lightning animation event, so 25 gives 5 percent.
    /// </summary>
    public int _lightningRate;
    public double _lightningDmg;
    public double _criLightningDmg;

    /// <summary>
    /// Hits per Attack call, from 1 to 4, set by AttackSpeedCalculate.
    /// </summary>
    public int _attackCountNum;
    public float _attackSpeedTotal;
    /// <summary>
    /// True from AttackStartEvent until Move; it decides whether speed changes go to the attack or
    /// the walk animation.
    /// </summary>
    public bool _attacking;

    private Vector3 _boomPrefabPos = new Vector3(-0.6f, 3.5f, -1);
    private Vector2 _hitPrefabPos = new Vector2(1f, 4f);
    /// <summary>
    /// One cached 0.1 second delay, reused between the hits of each attack burst.
    /// </summary>
    private WaitForSeconds attackCoroutineTime = new WaitForSeconds(0.1f);

    // warrior
    public int _warriorId;

    public GameObject[] _normalBody;
    public GameObject[] _crazyBody;

    public Transform _playerScale;

    public GameObject _blackFire;

    /// <summary>
    /// Animator of the active warrior, set in Load and on each warrior switch.
    /// </summary>
    private Animator _warriorAni;

    public GameObject[] _warriorBox;
    public GameObject[] _priceBox;

    public GameObject _starBuffBox;

    /// <summary>
    /// Crazy mode enlarges the player by 15 percent, and the end scale returns it to 1.
    /// </summary>
    private Vector3 crazyScale = new Vector3(1.15f, 1.15f, -1f);
    private Vector3 crazyEndScale = new Vector3(1f, 1f, -1f);

    public GameObject _warriorUpgradeBoxTotal;
    public GameObject[] _warriorUpgradeBox;

    /// <summary>
    /// Owned flag per warrior index, read by CheckPriceBox.
    /// </summary>
    public bool[] _warriorBuy;
    [HideInInspector]
    public int _selectWarrior;
    /// <summary>
    /// Warrior index unlocked when SetDefaultWarrior is called with buy false.
    /// </summary>
    public int _oriId;

    [HideInInspector]
    public int _warriorBuyCount;

    private void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so enabling the object again adds
        // them once.
        SaveLoadData.LoadEventManager += new SaveLoadData.LoadEventHandler(Load);
        MonsterMove.MonsterAppearEvent += new MonsterMove.MonsterEventHandler(MonsterAppearEvent);
        MonsterMove.AttackStartEvent += new MonsterMove.MonsterAttackEventHandler(AttackStartEvent);
        MonsterDamage.MonsterDieEvent += new MonsterDamage.MonsterEventHandler(MonsterDieEvent);
    }

    private void OnDisable()
    {
        // A new delegate for the same method and target compares equal, so this removes the one
        // added in OnEnable.
        SaveLoadData.LoadEventManager -= new SaveLoadData.LoadEventHandler(Load);
        MonsterMove.MonsterAppearEvent -= new MonsterMove.MonsterEventHandler(MonsterAppearEvent);
        MonsterMove.AttackStartEvent -= new MonsterMove.MonsterAttackEventHandler(AttackStartEvent);
        MonsterDamage.MonsterDieEvent -= new MonsterDamage.MonsterEventHandler(MonsterDieEvent);
    }

    #region MonsterState

    /// <summary>
    /// Keeps the approaching monster's damage component so a critical lightning can hit it before
    /// melee starts.
    /// </summary>
    private void MonsterAppearEvent(MonsterMove monsterMove)
    {
        monsterMove.StartMoveCoroutine(_moveSpeedTotal);
        _appearMonsterDamage = monsterMove._monsterDamage;
    }

    /// <summary>
    /// Returns the monster to the pool, forgets both targets and resumes walking. The smoke and
    /// sound play on every death path.
    /// </summary>
    public void MonsterReset(GameObject obj)
    {
        MonObjectPool.current.PoolObject(obj);

        _monsterDamage = null;
        _appearMonsterDamage = null;


        Move(_moveSpeedTotal);

        _gameManager.StartObjPool(_gameManager._dieSmokePrefab, _gameManager._dieSmokePrefab.transform.position, null, "Smoke");
        _soundManager._dieBoom.PlaySound();
    }

    private void MonsterDieEvent(bool dieSuccess, GameObject obj)
    {
        // Kill counting, stage success and regeneration run only on a successful death, while the
        // reset at the end runs either way.
        if (dieSuccess)
        {
            _gameManager.StartObjPool(_gameManager._skullPrefab, _gameManager._skullPrefab.transform.position, null, "Skull");
            // Special monsters skip chapter counting and just regenerate the next one.
            if (!_generator._special)
            {
                _generator._curMonKillCount++;
                // The count wraps after passing 10: a kill at count 10 makes it 11, which stores
                // 0.
                if (_generator._curMonKillCount > 10)
                    _generator._curMonKillCount = 0;

                // _curChapter is 1-based, so chapter 1 stores into index 0.
                _generator._chapterMonCount[_generator._curChapter - 1] = _generator._curMonKillCount;

                if (obj.CompareTag("Boss"))
                {
                    // An achievement is reported only when the current melee target is flagged
                    // _maxBoss.
                    if (_monsterDamage != null && _monsterDamage._maxBoss)
                        CheckMaxBossDie(_monsterDamage._maxBossNum);

                    _stageManager.StageSuccess();
                    _gameManager.MonsterDieEvent(true);
                }
                else
                {
                    _generator.Regen();
                    _gameManager.MonsterDieEvent(false);
                }
            }
            else
            {
                _generator.Regen();
                _gameManager.MonsterDieEvent(false);
            }
        }
        
        MonsterReset(obj);
    }
    #endregion

    #region MyConrtoller

    private void Move(float speed)
    {
        _attacking = false;
        MoveEvent(_moveSpeedTotal);
        SetMove();
    }

    /// <summary>
    /// Percent bonuses are summed into a multiplier: rates 50 and 30 plus crazy 100 give 1 + 0.01 ×
    /// 180 = 2.8.
    /// </summary>
    public void AttackSpeedCalculate()
    {
        _attackSpeedTotal =
            1 + 0.01f * (_attackSpeedRate[0] + _attackSpeedRate[1] +
                     _starterSpeed + _masterSpeed + _rewardSpeed + _crazyModeSpeed);

        // Above 3 the animation speed is capped at 1.8, and the extra speed becomes more hits per
        // Attack: 3.5 gives 2, 4.2 gives 3, and 5 or more gives 4.
        if (_attackSpeedTotal > 3f)
        {
            if (_attackSpeedTotal < 4f)
                _attackCountNum = 2;
            else if (_attackSpeedTotal < 5f)
                _attackCountNum = 3;
            else
                _attackCountNum = 4;

            _attackSpeed = 1.8f;
        }
        else
        {
            _attackCountNum = 1;
            // At or below 3 there is one hit, and the animation runs at 0.6 × total, so 2.8 gives
            // 1.68.
            _attackSpeed = 0.6f * _attackSpeedTotal;
        }

        // Applied only while attacking, since otherwise SetAttack applies _attackSpeed when the
        // next attack begins.
        if (_attacking)
            _warriorAni.speed = _attackSpeed;
    }
 
    public void MoveSpeedCalculate()
    {
        // Move speed is a plain sum, not a multiplier like attack speed, and the generator's regen
        // delay is recalculated after each change.
        _moveSpeedTotal = _moveSpeedRate[0] + _moveSpeedRate[1] + _starterSpeed + _masterSpeed + _rewardSpeed + _crazyModeSpeed;

        _generator.RegenDelayCalculate();

        if (!_attacking)
        {
            // With no melee target the player goes through Move, which also switches the animation
            // to walking.
            if(_monsterDamage == null)
            {
                Move(_moveSpeedTotal);
                return;
            }

            MoveEvent(_moveSpeedTotal);
            // Walking animation speed steps at totals of 100 and 200, so 150 gives 1.25; SetMove
            // uses the same steps.
            if (_moveSpeedTotal < 100f)
                _warriorAni.speed = 1f;
            else if (_moveSpeedTotal < 200f)
                _warriorAni.speed = 1.25f;
            else
                _warriorAni.speed = 1.5f;

        }
    }

    private void AttackStartEvent(MonsterDamage monsterDamage)
    {
        // Switches from the approaching monster to the melee target, so later hits and lightning
        // use _monsterDamage.
        _monsterDamage = monsterDamage;
        _appearMonsterDamage = null;
        _attacking = true;
        AttackEvent();

        SetAttack();
    }

    #endregion

    #region PlayerState

    private void SetAttack()
    {
        _playerAnimator[_warriorId].SetBool("Move", false);
        _playerAnimator[_warriorId].SetTrigger("Attack");
        _warriorAni.speed = _attackSpeed;
    }

    private void SetMove()
    {
        _playerAnimator[_warriorId].SetBool("Move", true);
        if (_moveSpeedTotal < 100f)
            _warriorAni.speed = 1f;
        else if (_moveSpeedTotal < 200f)
            _warriorAni.speed = 1.25f;
        else
            _warriorAni.speed = 1.5f;
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so rolls run from 0 to 499.
    /// </summary>
    public void LightningAttackAnimationEvent()
    {
        if (Random.Range(0, 500) < _lightningRate)
            LightningStart();
    }

    /// <summary>
    /// Calling animation
    /// Attack_Anim
    /// </summary>
    public void AttackEndEvent()
    {
        // Chooses the next animation: a roll below _doubleAttackRate out of 100 triggers
        // DoubleAttack, otherwise a normal Attack.
        int rate = Random.Range(0, 100);

        if (rate < _doubleAttackRate)
            _playerAnimator[_warriorId].SetTrigger("DoubleAttack");
        else
            _playerAnimator[_warriorId].SetTrigger("Attack");
    }

    public void Attack()
    {
        StartCoroutine(AttackCoroutine());
    }

    /// <summary>
    /// Lands _attackCountNum hits 0.1 seconds apart, and each hit checks for a target, so hits
    /// after the target is cleared do nothing.
    /// </summary>
    private IEnumerator AttackCoroutine()
    {
        for (int i = 0; i < _attackCountNum; i++)
        {
            StartAttack();
            yield return attackCoroutineTime;
        }
    }

    public void StartAttack()
    {
        if (_monsterDamage == null)
            return;

        double damage;

        if (Random.Range(0, 1000) < _criticalRate[0] + _criticalRate[1])
        {
            _soundManager._criHit.PlaySound();
            damage = _criTotalDamage;
            // MonsterDamage.Damaged clears _cri once it has shown the critical hit.
            _cri = true;
        }
        else
        {
            _soundManager._beHit.PlaySound();
            damage = _totalDamage;
        }

        // Crazy bonus applies after the critical choice: rate 50 turns 1000 into 1500.
        if (_crazyMode)
            damage *= 1 + 0.01 * _crazyModeDmgRate;

        _monsterDamage.Damaged(_cri, damage, 1, this);
    }

    public void AttackEffect()
    {
        // The hit effect spawns at a fixed position and only while a melee target exists.
        if (_monsterDamage != null)
            _gameManager.StartObjPool(_gameManager._hitPrefab, _hitPrefabPos, null, null);
    }

    /// <summary>
    /// With artifact false, the first skill button is used and hidden, and a coroutine ends crazy
    /// mode after _crazyModeTime. With artifact true, the timer object is switched off and on so
    /// its enable logic runs again, and the mode lasts until CrazyAttackEnd.
    /// </summary>
    public void CrazyAttackStart(bool artifact)
    {
        // Passing change as false also spawns the boom effect and switches the black fire and the
        // _crazyMode flag.
        CrazyMode(false, crazyScale, false);
        _soundManager._shouting[_warriorId].PlaySound();

        // Both speeds are recalculated so the extra 100 takes effect at once.
        _crazyModeSpeed = 100;
        AttackSpeedCalculate();
        MoveSpeedCalculate();

        if (!artifact)
        {
            _skillOnOff[0]._timerCountText.enabled = false;
            _skillOnOff[0].AutoClick();
            _skillOnOff[0].gameObject.SetActive(false);
            StartCoroutine(CrazyAttackEndCoroutine(artifact));
        }
        else
        {
            if (_crazyModeTimer.activeInHierarchy)
                _crazyModeTimer.SetActive(false);

            _crazyModeTimer.SetActive(true);
        }   
    }

    public void CrazyAttackEnd()
    {
        _crazyModeTimer.SetActive(false);
        StartCoroutine(CrazyAttackEndCoroutine(true));
    }

    private IEnumerator CrazyAttackEndCoroutine(bool artifact)
    {
        if (!artifact)
        {
            yield return new WaitForSeconds(_crazyModeTime);
            _skillOnOff[0].gameObject.SetActive(true);
            _skillOnOff[0]._timerCountText.enabled = true;
        }
        else
        {
            // On the artifact path the mode ends at once only if the skill button is active;
            // otherwise the coroutine exits without restoring the body, the speeds or the flag.
            if (!_skillOnOff[0].gameObject.activeInHierarchy)
                yield break;
        }

        CrazyMode(true, crazyEndScale, false);
        _soundManager._boom.PlaySound();

        _crazyModeSpeed = 0;
        AttackSpeedCalculate();
        MoveSpeedCalculate();
    }

    /// <summary>
    /// normal picks which body is shown. change true is used for warrior switches: it updates only
    /// the bodies and scale and leaves the effects and _crazyMode untouched.
    /// </summary>
    private void CrazyMode(bool normal, Vector3 scale, bool change)
    {
        if (!change)
        {
            _gameManager.StartObjPool(_gameManager._boomPrefab, _boomPrefabPos);
            _blackFire.SetActive(!normal);
            _crazyMode = !normal;
        }
        _normalBody[_warriorId].SetActive(normal);
        _crazyBody[_warriorId].SetActive(!normal);
        _playerScale.localScale = scale;
    }

    // 번개 공격
    private void LightningStart()
    {
        _soundManager._lightning.PlaySound();
        _gameManager.StartObjPool(_gameManager._lightningPrefab, _gameManager._lightningPrefab.transform.position);

        if (_monsterDamage != null)
            _monsterDamage.Damaged(false, _lightningDmg);
    }

    /// <summary>
    /// Uses and hides the second skill button until LightningCriEnd shows it again. Unlike normal
    /// lightning, it can also hit a monster that is still approaching.
    /// </summary>
    public void LightningCriStart()
    {
        _skillOnOff[1].AutoClick();
        _skillOnOff[1].gameObject.SetActive(false);

        _soundManager._lightning.PlaySound();
        _gameManager.StartObjPool(_gameManager._criLightningPrefab, _gameManager._criLightningPrefab.transform.position);

        if (_monsterDamage != null)
            _monsterDamage.Damaged(false, _criLightningDmg);
        else if (_appearMonsterDamage != null)
            _appearMonsterDamage.Damaged(false, _criLightningDmg);
    }

    public void LightningCriEnd()
    {
        _skillOnOff[1].gameObject.SetActive(true);
    }

    #endregion

    #region Upgrade SelectWarrior

    // bottom button
    public void OpenCharacterPannel()
    {
        // Shows only the current warrior's box and makes that warrior the selection.
        for (int i = 0; i < _warriorBox.Length; i++)
            _warriorBox[i].SetActive(false);

        _warriorBox[_warriorId].SetActive(true);
        _selectWarrior = _warriorId;
        CheckPriceBox();
    }

    // left, right element button
    public void SelectArrowBtn(bool left)
    {
        // Arrows wrap around seven warriors: left from 0 goes to 6, and right from 6 goes to 0.
        if (left)
        {
            switch (_selectWarrior)
            {
                case 0:
                    CheckWarriorBox(_warriorBox[0], _warriorBox[6], 6);
                    break;
                case 1:
                    CheckWarriorBox(_warriorBox[1], _warriorBox[0], 0);
                    break;
                case 2:
                    CheckWarriorBox(_warriorBox[2], _warriorBox[1], 1);
                    break;
                case 3:
                    CheckWarriorBox(_warriorBox[3], _warriorBox[2], 2);
                    break;
                case 4:
                    CheckWarriorBox(_warriorBox[4], _warriorBox[3], 3);
                    break;
                case 5:
                    CheckWarriorBox(_warriorBox[5], _warriorBox[4], 4);
                    break;
                case 6:
                    CheckWarriorBox(_warriorBox[6], _warriorBox[5], 5);
                    break;
            }
        }
        else
        {
            switch (_selectWarrior)
            {
                case 0:
                    CheckWarriorBox(_warriorBox[0], _warriorBox[1], 1);
                    break;
                case 1:
                    CheckWarriorBox(_warriorBox[1], _warriorBox[2], 2);
                    break;
                case 2:
                    CheckWarriorBox(_warriorBox[2], _warriorBox[3], 3);
                    break;
                case 3:
                    CheckWarriorBox(_warriorBox[3], _warriorBox[4], 4);
                    break;
                case 4:
                    CheckWarriorBox(_warriorBox[4], _warriorBox[5], 5);
                    break;
                case 5:
                    CheckWarriorBox(_warriorBox[5], _warriorBox[6], 6);
                    break;
                case 6:
                    CheckWarriorBox(_warriorBox[6], _warriorBox[0], 0);
                    break;
            }
        }
    }

    private void CheckWarriorBox(GameObject main, GameObject sub, int num)
    {
        // Hides the current box, shows the target box and refreshes the price boxes for the new
        // selection.
        main.SetActive(false);
        sub.SetActive(true);
        _selectWarrior = num;
        CheckPriceBox();
    }

    public void CheckPriceBox()
    {
        // Price box 0 marks an owned warrior. An unowned warrior 6 uses box 2 and hides the star
        // buff box, and other unowned warriors use box 1.
        for (int i = 0; i < _priceBox.Length; i++)
            _priceBox[i].SetActive(false);

        if (_gameManager._warriorPack)
            _starBuffBox.SetActive(true);

        if (_warriorBuy[_selectWarrior])
            _priceBox[0].SetActive(true);
        else
        {
            if (_selectWarrior.Equals(6))
            {
                _priceBox[2].SetActive(true);
                _starBuffBox.SetActive(false);
            }
            else
                _priceBox[1].SetActive(true);
        }
    }

    public void SetDefaultWarrior(bool buy, bool first)
    {
        // With buy true, warriors 0 and 1 become owned and the upgrade area is hidden, and unless
        // first is set the panel rect is offset per device flag. With buy false only _oriId is
        // unlocked and its upgrade box hidden.
        if (buy)
        {
            _warriorBuy[0] = _warriorBuy[1] = true;
            _warriorUpgradeBoxTotal.SetActive(false);
            CheckPriceBox();

            if (!first)
            {
                if (_gameManager._iphoneX)
                    _rect.offsetMin = new Vector2(0, -1750);
                else if (_gameManager._s8Plus)
                    _rect.offsetMin = new Vector2(0, -1700);
                else
                    _rect.offsetMin = new Vector2(0, -1800);
            }
        }
        else
        {
            _warriorBuy[_oriId] = true;
            _warriorUpgradeBox[_oriId].SetActive(false);
        }
    }

    #endregion

    public void SelectWarriorBtn()
    {
        //Colored btn
        if (_warriorId != _selectWarrior)
        {
            _soundManager._boom.PlaySound();
            _gameManager.StartObjPool(_gameManager._boomPrefab, _boomPrefabPos);

            // The new animator is taken while _warriorId still holds the old index, which the next
            // lines use to hide the previous warrior.
            _warriorAni = _playerAnimator[_selectWarrior];
            _playerAnimator[_selectWarrior].gameObject.SetActive(true);
            _playerAnimator[_warriorId].gameObject.SetActive(false);

            _warriorId = _selectWarrior;
            // Carries the current state over so the new warrior keeps attacking or walking.
            if (_attacking)
                SetAttack();
            else
                SetMove();

            // Passing change as true swaps to the matching body without replaying effects or
            // flipping _crazyMode.
            if (_crazyMode)
                CrazyMode(false, crazyScale, true);
            else
                CrazyMode(true, crazyEndScale, true);

            // Copies each of the three weapons' current-level sprite onto the new warrior;
            // _maxMakeTearLevel is 1-based, so level 1 reads object 0.
            for (int i = 0; i < 3; i++)
                _equipWeapon[i]._objectSprite[_warriorId].sprite = 
                    _equipWeapon[i]._objects[_equipWeapon[i]._maxMakeTearLevel - 1].GetComponent<SpriteRenderer>().sprite;

            // Persists the chosen warrior id with ES2.
            ES2.Save(_warriorId, "Save.txt?tag=ID");
        }
        else // If select warrrior is same,
            _popUpManager.CautionPopUp(8);
    }

    /// <summary>
    /// Runs on the save-load event. _warriorAni is set before the speed calculations, since both of
    /// them write its speed.
    /// </summary>
    private void Load(ES2Data es2data)
    {
        _playerAnimator[_warriorId].gameObject.SetActive(true);
        _warriorAni = _playerAnimator[_warriorId];

        AttackSpeedCalculate();
        MoveSpeedCalculate();

        _monsterDamage = null;
    }

    //== game center ==
    private void CheckMaxBossDie(int maxBossNum)
    {
        // Reports full progress on a Google Play Games achievement for max bosses 1 to 8, and any
        // other number reports nothing.
        switch (maxBossNum)
        {
            case 1:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100, null);
                break;
            case 2:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100, null);
                break;
            case 3:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100, null);
                break;
            case 4:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100, null);
                break;
            case 5:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100, null);
                break;
            case 6:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100, null);
                break;
            case 7:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100, null);
                break;
            case 8:
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_8", 100, null);
                break;
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chapters, stages and the monsters of the battle. One monster is out at a time: a kill brings
/// the next one after the regen delay, and after ten kills in a stage the chapter's boss comes.
/// A boss killed opens the next stage; a boss that outlasts its timer sends the player back one
/// stage. The special dungeon sends only normal monsters and counts no kills.
/// </summary>
public class Generator : MonoBehaviour
{
    private GameManager _gameManager;
    private PlayerState _playerState;
    private StageManager _stageManager;
    private BossTimer _bossTimer;
    private EquipWeapon[] _equips;

    // Prefabs per chapter (index chapter - 1); bosses are tagged "Boss".
    public GameObject[] _monsters;
    public GameObject[] _bosses;
    public Transform _regenPos;

    // Chapters are 1-based; the per-chapter arrays hold 8 entries.
    public int _curChapter = 1;
    public int _curStage = 1;
    public int[] _chapterMaxStage = new int[8];
    public int[] _chapterMonCount = new int[8];
    public int _curMonKillCount;
    public bool _special;

    // Damage bonus % of the stage: the chapter's max stage times the chapter (as the stage pop-up
    // shows it).
    public double _stageBonus;
    // Artifact 00: chance out of 1000 that a kill starts rage (see GameManager.MonsterDieEvent).
    public int _crazyModeRate;
    // Artifact 09: monster and boss HP are this many % lower.
    public float _artifactBonus;

    // HP of the first stage's monster, its growth per stage step, and the boss multipliers; the
    // first bosses fall to the starting warrior within the boss timer.
    public double _baseHp = 500;
    public double _hpGrowth = 1.05;
    public double _bossHpRate = 5;
    public double _bossCoinRate = 10;

    // Seconds before the next monster at move speed 0, and before the first one of a new stage.
    public float _oriRegenDelay = 1.5f;
    public float _stageDelay = 2f;

    [HideInInspector] public double _monsterCoin;
    [HideInInspector] public double _bossCoin;

    // PlayerState wraps the kill count after 10, so a stage is 10 monsters and then its boss.
    private const int _stageMonNum = 10;

    private float _regenDelay;
    private GameObject _curMonster;
    // Only the latest scheduled spawn runs; an older one finds the id changed.
    private int _spawnId;

    private string _saveFileName = "Save.txt?tag=";

    void Awake()
    {
        ParentComponent parent = transform.root.GetComponent<ParentComponent>();
        _gameManager = parent._gameManager;
        _playerState = parent._playerState;
        _stageManager = parent._stageManager;
        _bossTimer = parent._bossTimer;
        _equips = parent._equips;

        _regenDelay = _oriRegenDelay;
    }

    void OnEnable()
    {
        MonsterDamage.MonsterDieEvent += MonsterDie;
        // Read with the first load event, so the stage bonus is set before powers are summed.
        SaveLoadData.LoadEventUpgrade += Load;
        SaveLoadData.TimeSaveEvent += Save;
        SaveLoadData.CoroutineSaveEvent += Save;
        NaNooManager.NanooSaveEvent += NanooSave;
        NaNooManager.NanooLoadEvent += NanooLoad;
    }

    void OnDisable()
    {
        MonsterDamage.MonsterDieEvent -= MonsterDie;
        SaveLoadData.LoadEventUpgrade -= Load;
        SaveLoadData.TimeSaveEvent -= Save;
        SaveLoadData.CoroutineSaveEvent -= Save;
        NaNooManager.NanooSaveEvent -= NanooSave;
        NaNooManager.NanooLoadEvent -= NanooLoad;
    }

    void Start()
    {
        CheckStage();
        Calcul();
        // The first monster of the session; its stats are taken when it spawns, after the load.
        ScheduleSpawn(_oriRegenDelay);
    }

    #region Monsters

    /// <summary>
    /// The next monster after a kill.
    /// </summary>
    public void Regen()
    {
        ScheduleSpawn(_regenDelay);
    }

    /// <summary>
    /// A faster warrior meets the next monster sooner: move speed 100 halves the delay.
    /// </summary>
    public void RegenDelayCalculate()
    {
        _regenDelay = _oriRegenDelay / (1f + 0.01f * _playerState._moveSpeedTotal);
    }

    /// <summary>
    /// After a chapter or dungeon change: the monster out now leaves, and the new stage starts
    /// with a monster or, when its kills are done, its boss.
    /// </summary>
    public void CheckMonsterCount()
    {
        if (_curMonster != null && _curMonster.activeInHierarchy)
        {
            if (_curMonster.CompareTag("Boss"))
                _bossTimer.gameObject.SetActive(false);
            _playerState.MonsterReset(_curMonster);
        }
        _curMonster = null;

        CheckStage();
        Calcul();
        ScheduleSpawn(_stageDelay);
    }

    /// <summary>
    /// Normal kills are handled by PlayerState (which counts them and calls Regen). A boss killed
    /// opens the next stage (PlayerState wraps the kill count to 0); a boss that outlasts its timer
    /// sends the player back one stage, and its kills start over.
    /// </summary>
    private void MonsterDie(bool dieSuccess, GameObject obj)
    {
        if (!obj.CompareTag("Boss"))
            return;

        if (dieSuccess)
        {
            _curStage++;
            if (_chapterMaxStage[_curChapter - 1] < _curStage)
                _chapterMaxStage[_curChapter - 1] = _curStage;
        }
        else
        {
            if (_curStage > 1)
                _curStage--;
            _curMonKillCount = 0;
            _chapterMonCount[_curChapter - 1] = 0;
        }

        ScheduleSpawn(_stageDelay);
    }

    private void ScheduleSpawn(float delay)
    {
        _spawnId++;
        StartCoroutine(SpawnCoroutine(_spawnId, delay));
    }

    /// <summary>
    /// The stage text follows each monster (as ChangeStageBackground writes it, which the stage
    /// change clips call); in the dungeon it shows the dungeon timer instead.
    /// </summary>
    private IEnumerator SpawnCoroutine(int id, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (id != _spawnId)
            yield break;

        if (!_special)
            _stageManager._stageText.text = _curStage + "-" + (_curMonKillCount + 1);

        // The stage's values are taken as its monster comes: a killed boss is paid (PlayerState,
        // after this class's MonsterDie) at the rate of the stage it guarded.
        CalculTotal();
        Spawn();
    }

    /// <summary>
    /// Takes the chapter's monster or boss from the pool, gives it the stage's HP and sends it in
    /// (MonsterMove.OnEnable announces it to the warrior).
    /// </summary>
    private void Spawn()
    {
        if (_curMonster != null && _curMonster.activeInHierarchy)
            return;

        bool boss = !_special && _curMonKillCount >= _stageMonNum;
        GameObject[] prefabs = boss ? _bosses : _monsters;

        GameObject obj = MonObjectPool.current.GetObject(prefabs[(_curChapter - 1) % prefabs.Length]);
        obj.transform.parent = transform;
        obj.transform.position = _regenPos.position;

        // HP grows with the same stage step as the coins; artifact 09 takes its % off.
        double hp = _baseHp * System.Math.Pow(_hpGrowth, StageNum() - 1) * (1 - 0.01 * _artifactBonus);
        if (boss)
            hp *= _bossHpRate;
        MonsterDamage monsterDamage = obj.GetComponent<MonsterDamage>();
        monsterDamage._maxHp = monsterDamage._curHp = System.Math.Max(1, System.Math.Round(hp));

        _curMonster = obj;
        obj.SetActive(true);
    }

    #endregion

    #region Stage values

    /// <summary>
    /// Recomputes the stage values after a chapter or stage change; a new stage bonus changes
    /// every power.
    /// </summary>
    public void CalculTotal()
    {
        double bonus = _stageBonus;
        Calcul();

        if (bonus != _stageBonus)
        {
            for (int i = 0; i < _equips.Length; i++)
            {
                PlayerWpState state = _equips[i].GetComponent<PlayerWpState>();
                if (state != null)
                    state.TotalValue();
            }
        }
    }

    private void Calcul()
    {
        _stageBonus = _chapterMaxStage[_curChapter - 1] * _curChapter;
        MonsterCoinCalculate();
    }

    /// <summary>
    /// Coins of a kill, as the shop and the offline reward count them: 30 · 1.048^(step - 1) ·
    /// chapter, raised by the coin bonuses (upgrade, artifact 11, coin buff). A boss pays
    /// _bossCoinRate times more.
    /// </summary>
    public void MonsterCoinCalculate()
    {
        double coin = System.Math.Round(30 * System.Math.Pow(1.048, StageNum() - 1) * _curChapter);
        _monsterCoin = System.Math.Round(coin * (1 + 0.01 * (_gameManager._getCoinRate[0] + _gameManager._getCoinRate[1] + _gameManager._rewardCoin)));
        _bossCoin = _monsterCoin * _bossCoinRate;
    }

    /// <summary>
    /// The stage step used by every coin formula: 100 · (1 + 2 + … + chapter - 1) + chapter ·
    /// stage; chapter 3 stage 5 gives 315.
    /// </summary>
    private int StageNum()
    {
        int sum = 0;
        for (int i = 1; i < _curChapter; i++)
            sum += i;
        return 100 * sum + _curChapter * _curStage;
    }

    /// <summary>
    /// Keeps the chapter, stage and kill count in range; the current chapter counts as visited.
    /// </summary>
    private void CheckStage()
    {
        if (_curChapter < 1 || _curChapter > _chapterMaxStage.Length)
            _curChapter = 1;
        if (_curStage < 1)
            _curStage = 1;
        if (_chapterMaxStage[_curChapter - 1] < _curStage)
            _chapterMaxStage[_curChapter - 1] = _curStage;
        if (_curMonKillCount < 0 || _curMonKillCount > _stageMonNum)
            _curMonKillCount = 0;
    }

    #endregion

    #region Save & load

    // The dungeon is not saved: StageManager offers the rest of its time again after a restart.
    private void Save()
    {
        ES2.Save(_curChapter, _saveFileName + "CurChap");
        ES2.Save(_curStage, _saveFileName + "CurStg");
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            ES2.Save(_chapterMaxStage[i], _saveFileName + "MaxStg" + i);
            ES2.Save(_chapterMonCount[i], _saveFileName + "MonCnt" + i);
        }
    }

    private void Load(ES2Data es2data)
    {
        if (es2data.TagExists("CurChap"))
            _curChapter = es2data.Load<int>("CurChap");
        if (es2data.TagExists("CurStg"))
            _curStage = es2data.Load<int>("CurStg");
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            if (es2data.TagExists("MaxStg" + i))
                _chapterMaxStage[i] = es2data.Load<int>("MaxStg" + i);
            if (es2data.TagExists("MonCnt" + i))
                _chapterMonCount[i] = es2data.Load<int>("MonCnt" + i);
        }

        if (_curChapter >= 1 && _curChapter <= _chapterMonCount.Length)
            _curMonKillCount = _chapterMonCount[_curChapter - 1];
        CheckStage();
        Calcul();
    }

    private void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (!es2data.TagExists("CurChap"))
            return;

        dic.Add("CurChap", _curChapter.ToString());
        dic.Add("CurStg", _curStage.ToString());
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            dic.Add("MaxStg" + i, _chapterMaxStage[i].ToString());
            dic.Add("MonCnt" + i, _chapterMonCount[i].ToString());
        }
    }

    private void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey("CurChap"))
            ES2.Save(int.Parse(dic["CurChap"]), _saveFileName + "CurChap");
        if (dic.ContainsKey("CurStg"))
            ES2.Save(int.Parse(dic["CurStg"]), _saveFileName + "CurStg");
        for (int i = 0; i < _chapterMaxStage.Length; i++)
        {
            if (dic.ContainsKey("MaxStg" + i))
                ES2.Save(int.Parse(dic["MaxStg" + i]), _saveFileName + "MaxStg" + i);
            if (dic.ContainsKey("MonCnt" + i))
                ES2.Save(int.Parse(dic["MonCnt" + i]), _saveFileName + "MonCnt" + i);
        }
    }

    #endregion
}

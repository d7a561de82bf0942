using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Fights and stages, pets, chapters, dungeon, first boss reward, warriors, skills.</summary>
public class BattleTest : GameTest
{
    /// <summary>
    /// Each property calls Find again on every use instead of keeping the component, which is why a
    /// local copy such as p has to be fetched again after Restart.
    /// </summary>
    Generator Gen => Find<Generator>();
    PlayerState Player => Find<PlayerState>();
    PopUpManager PopUp => Find<PopUpManager>();
    GameManager Gm => Find<GameManager>();
    StageManager Stage => Find<StageManager>();

    public BattleTest() { UnityEngine.Random.InitState(6); }

    // The next monster is the boss (set before the first spawn); waits until it is killed or leaves.
    void FightBoss()
    {
        Gen._curMonKillCount = 10;
        // The loop stops on the first change of stage, up one on a kill or down one on a timeout
        // as the facts below expect; after 60 one-second waits it stops anyway and the caller's
        // asserts fail.
        int stage = Gen._curStage;
        for (int i = 0; i < 60 && Gen._curStage == stage; i++) Run("wait 1");
    }

    [Fact]
    public void MonstersDiePayCoinsAndBossesRaiseTheStage()
    {
        Run("wait 12");
        Assert.True(Gen._curMonKillCount >= 1);
        // The text must follow the kill count: after 3 kills it reads "1-4".
        Assert.Equal("1-" + (Gen._curMonKillCount + 1), Stage._stageText.text);
        // Coins must equal kills times the per-monster coin, which also requires a new game to
        // start at 0 coins.
        Assert.Equal(Gen._curMonKillCount * Gen._monsterCoin, Gm._coin);
        // Six half-second steps, each followed by show, are joined into one string, so a damage
        // text line may appear at any point in those 3 seconds.
        Assert.Contains("mgPrefab(Clone)/Text: ", string.Concat(Enumerable.Range(0, 6).Select(i => Run("wait 0.5") + Run("show"))));

        // A death is paid once, however many hits land after it.
        while (Player._monsterDamage == null) Run("wait 0.2");
        double coin = Gm._coin;
        int kills = Gen._curMonKillCount;
        // Both hits go to the same monster object; the asserts expect the first to kill it and the
        // second to add neither coins nor a kill.
        var monster = Player._monsterDamage;
        monster.Damaged(false, 1e9);
        monster.Damaged(false, 1e9);
        Assert.Equal(coin + Gen._monsterCoin, Gm._coin);
        Assert.Equal(kills + 1, Gen._curMonKillCount);

        Restart();
        // Cleared after Restart so the log checks at the end see only lines written during this
        // boss fight.
        StandIn.Lines.Clear();
        coin = Gm._coin;
        FightBoss();
        Assert.Equal(coin + 300, Gm._coin);  // stage 1's boss: 10 times stage 1's 30
        Assert.Equal(2, Gen._curStage);
        // Entry 0 of _chapterMaxStage must record stage 2, and the kill count must be back to 0
        // for the new stage.
        Assert.Equal(2, Gen._chapterMaxStage[0]);
        Assert.Equal(0, Gen._curMonKillCount);
        // The stage text changes only after a step of time, so the wait comes before the "2-1"
        // check.
        Run("wait 1");
        Assert.Equal("2-1", Stage._stageText.text);
        Assert.Contains(StandIn.Lines, l => l.Contains("RankingRecord") && l.EndsWith(" 2 -> SUCCESS"));
        Assert.Contains(StandIn.Lines, l => l.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_1"));
    }

    [Fact]
    public void CriticalLightningAndDoubleAttackRates()
    {
        var p = Player;
        while (p._monsterDamage == null) Run("wait 0.1");
        var monster = p._monsterDamage;
        // Both hp values are raised to 1e12 so no hit here kills, and each hit shows as the exact
        // drop in _curHp.
        monster._curHp = monster._maxHp = 1e12;
        double hp = monster._curHp;
        // With this rate pair StartAttack must take off exactly _criTotalDamage, and _cri must
        // read false once it returns.
        p._criticalRate = new[] { 999, 1 };
        p.StartAttack();
        Assert.Equal(hp - p._criTotalDamage, monster._curHp);
        Assert.False(p._cri);
        // A lightning rate of 500 makes the animation event take off _lightningDmg on top of the
        // earlier hit.
        p._lightningRate = 500;
        p.LightningAttackAnimationEvent();
        Assert.Equal(hp - p._criTotalDamage - p._lightningDmg, monster._curHp);
        // The two extreme double-attack rates, 100 and 0, must give the DoubleAttack and the plain
        // Attack state, read from the first animator.
        p._doubleAttackRate = 100;
        p.AttackEndEvent();
        Assert.Equal("DoubleAttack", p._playerAnimator[0].CurrentState);
        p._doubleAttackRate = 0;
        p.AttackEndEvent();
        Assert.Equal("Attack", p._playerAnimator[0].CurrentState);
    }

    [Fact]
    public void BossNotKilledInTimeSendsTheStageBack()
    {
        // A 3-second limit makes the boss leave well inside FightBoss's 60 one-second waits.
        Find<ParentComponent>()._bossTimer._limitTime = 3;
        // Starting on stage 3 lets the fall back show as stage 2, with the kill count reset to 0.
        Gen._curStage = 3;
        FightBoss();
        Assert.Equal(2, Gen._curStage);
        Assert.Equal(0, Gen._curMonKillCount);
        // The timeout must raise CautionPopUp(4) and hide the boss timer's object; the text reads
        // "2-1" only after a further step.
        Assert.True(Caution(4));
        Assert.False(Find<ParentComponent>()._bossTimer.gameObject.activeSelf);
        Run("wait 1");
        Assert.Equal("2-1", Stage._stageText.text);
    }

    [Fact]
    public void PetsFollowTheBestPetItemsAndHit()
    {
        var pets = Find<EquipPet>();
        // Names of the active children of _petForder, in their order, so the asserts see which
        // pets are shown.
        string[] Pets() => pets._petForder.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        // Tab 3 is chosen so the make below adds a pet item, giving the two board 3 items asserted
        // after 6 seconds.
        Run("click ClickPannel#2.ClickPanelBtn 3");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 6");
        // Lines of show output that start with "board 3" are split on spaces; fields 6 and 7 of
        // each are later used as that item's drag coordinates.
        var items = Run("show").Split('\n').Where(l => l.StartsWith("board 3")).Select(l => l.Split(' ')).ToArray();
        Assert.Equal(2, items.Length);
        Assert.Equal(new[] { "Pet1(Clone)" }, Pets());

        // 250 diamonds are enough for one pet slot, after which two Pet1 copies must be shown.
        Gm._diamond = 250;
        Run("click GameManager.ClickMainBtn 6");
        Run("click WarriorUpgrade_Pet.CheckPrice");
        Run("click GameManager.ClickBackBtn");
        Assert.Equal(new[] { "Pet1(Clone)", "Pet1(Clone)" }, Pets());
        // The x values of _textPos entries 2 and 3 are compared exactly with every AniEvent's x;
        // the loop polls up to 40 quarter-second steps, 10 seconds, for one at either value.
        var xs = Find<ParentComponent>()._textPos.Skip(2).Take(2).Select(t => t.position.x).ToArray();
        bool hit = false;
        for (int i = 0; i < 40 && !hit; i++)
        {
            Run("wait 0.25");
            hit = UnityEngine.Object.FindObjectsOfType<AniEvent>().Any(e => xs.Contains(e.transform.position.x));
        }
        Assert.True(hit);

        // A new record: the two merge into tier 2, which replaces the pets once revealed. A pet
        // slot bought before it lands finds no item, and no pet is left.
        Gm._diamond = 500;
        // Item 0 is dragged onto item 1 by their show coordinates.
        Run($"drag {items[0][6]} {items[0][7]} {items[1][6]} {items[1][7]}");
        Run("click GameManager.ClickMainBtn 6");
        Run("click WarriorUpgrade_Pet.CheckPrice");
        Assert.Empty(Pets());
        Run("click GameManager.ClickBackBtn");
        Run("wait 3");
        // The pet board's record, kept in EquipPet._maxMakeTearLevel, must read 2 after 3 seconds.
        Assert.Equal(2, pets._maxMakeTearLevel);
        Assert.Equal(new[] { "Pet2(Clone)" }, Pets());
    }

    [Fact]
    public void ChaptersUnlockFromRecordsAndTravel()
    {
        // Before unlocking, chapter 2's button must open the lock box, showing "10" and "25" in
        // entries 0 and 3 of its texts, the values that unlock it below.
        Run("click StageManager.ClickChapterBtn 2");
        Assert.True(PopUp._unLock[0].activeSelf);
        Assert.Equal("10", PopUp._stageLockBoxText[0].text);
        Assert.Equal("25", PopUp._stageLockBoxText[3].text);

        var boards = Find<ParentComponent>()._equips;
        // A record of 10 on the first three boards alone leaves _chapNum at 1; adding warrior
        // level 25 moves it to 2 and shows _chapMark[1].
        for (int i = 0; i < 3; i++) boards[i]._maxMakeTearLevel = 10;
        Stage.CheckMapLevel();
        Assert.Equal(1, Stage._chapNum);
        Stage._warriorUpgrade._curLevel = 25;
        Stage.CheckMapLevel();
        Assert.Equal(2, Stage._chapNum);
        Assert.True(Stage._chapMark[1].activeSelf);

        // Opening the unlocked chapter shows _unLock[1] and must hide the mark again.
        Run("click StageManager.ClickChapterBtn 2");
        Assert.True(PopUp._unLock[1].activeSelf);
        Assert.False(Stage._chapMark[1].activeSelf);
        Run("click StageManager.ClickStart");
        Assert.Equal(2, Gen._curChapter);
        Assert.Equal(1, Gen._curStage);
        // Chapter 2, stage 1 pays 30 times 1.048 to the power 101, times 2, rounded, where 30 is
        // chapter 1's stage 1 coin.
        Assert.Equal(Math.Round(30 * Math.Pow(1.048, 101) * 2), Gen._monsterCoin);
        Run("wait 4");
        // The text shows "1-1" for the first stage of the new chapter, and the popup must have
        // closed.
        Assert.Equal("1-1", Stage._stageText.text);
        Assert.False(PopUp._stagePopUp.gameObject.activeSelf);
        // The chosen chapter must survive Restart.
        Restart();
        Assert.Equal(2, Stage._chapNum);
        Assert.Equal(2, Gen._curChapter);
    }

    [Fact]
    public void DungeonOpensByPetRecordRunsOutAndCostsDiamondsAgain()
    {
        // Box(n) holds when the special popup is open with box n shown; boxes 0, 1 and 2 are
        // checked for a pet record too low, a record of 5, and a run already used.
        bool Box(int n) => PopUp._specialPopUp.gameObject.activeSelf && PopUp._specialBox[n].activeSelf;
        Run("click StageManager.ClickDungenBtn");
        Assert.True(Box(0));
        Find<EquipPet>()._maxMakeTearLevel = 5;
        Run("click StageManager.ClickDungenBtn");
        Assert.True(Box(1));
        // A 5-second run is set before starting; two seconds in, the text must be a countdown
        // between 00:00 and 00:05.
        Stage._specialTime = 5;
        Run("click StageManager.ClickStartDungen");
        Run("wait 2");
        Assert.True(Gen._special);
        Assert.Matches("^00:0[0-5]$", Stage._stageText.text);
        Run("wait 6");
        // By 8 seconds CautionPopUp(6) must show, and 3 seconds later the dungeon must be over.
        Assert.True(Caution(6));
        Run("wait 3");
        Assert.False(Gen._special);
        // Program.Run's output is checked for "no button" to show the start button is gone.
        Assert.Contains("no button", Program.Run("click StageManager.ClickStartDungen"));  // the popup closed

        Restart();
        Find<EquipPet>()._maxMakeTearLevel = 5;
        Run("click StageManager.ClickDungenBtn");
        Assert.True(Box(2));
        // After a used run the popup shows the wait in minutes, 06 or 07 with any seconds.
        Assert.Matches(@"^0[67]:\d\d \(Min\)$", PopUp._specialTimeText.text);
        // Without diamonds the pass raises CautionPopUp(1) and opens panel 4; with 150 it starts
        // the dungeon and leaves 50, so it costs 100, and its button disappears.
        Run("click StageManager.PassCheck");
        Assert.True(Caution(1));
        Assert.True(Gm._panel[4].activeSelf);
        Gm._diamond = 150;
        Run("click GameManager.ClickBackBtn");
        Run("click StageManager.ClickDungenBtn");
        Run("click StageManager.PassCheck");
        Run("wait 1");
        Assert.Contains("no button", Program.Run("click StageManager.PassCheck"));
        Assert.Equal(50, Gm._diamond);
        Assert.True(Gen._special);

        // Left with time to spare and a minute away: each look at the dungeon takes off only the
        // time since the last one.
        Run("click StageManager.ClickChapterBtn 1");
        Run("click StageManager.ClickStart");
        Assert.False(Gen._special);
        // The leaving time is overwritten while the game is quit, set one minute back, and Start
        // then runs with it.
        Engine.Quit();
        ES2.Save(DateTime.Now.AddMinutes(-1).ToString(), "Save.txt?tag=SpOutT");
        Start();
        Find<EquipPet>()._maxMakeTearLevel = 5;
        for (int i = 0; i < 3; i++) Run("click StageManager.ClickDungenBtn");
        Assert.True(Box(1));
    }

    [Fact]
    public void FirstBossKillRewardIsGrantedOnce()
    {
        FightBoss();
        // The first boss kill must open the reward popup; claiming it hides its button, and
        // diamonds then equal _firstBossReward, so a new game starts with none.
        Assert.True(PopUp._firstRewardPopUp.gameObject.activeSelf);
        Run("click PopUpManager.GetRewardAlramPopUp");
        Assert.Contains("no button", Program.Run("click PopUpManager.GetRewardAlramPopUp"));
        Assert.Equal(Gm._firstBossReward, Gm._diamond);
        // After Restart the popup is forced open; claiming again must not add diamonds, so the
        // claim is remembered.
        Restart();
        PopUp.FirstRewardPopUp();
        Run("click PopUpManager.GetRewardAlramPopUp");
        Assert.Equal(Gm._firstBossReward, Gm._diamond);
    }

    [Fact]
    public void WarriorsSwitchWrapAndKeepTheChoice()
    {
        var p = Player;
        Run("click PlayerState.OpenCharacterPannel");  // the warriors' button opens panel 5
        // Pressing select on the current choice raises CautionPopUp(8).
        Run("click PlayerState.SelectWarriorBtn");
        Assert.True(Caution(8));
        // The false arrow moves the choice from 0 to 1.
        Run("click PlayerState.SelectArrowBtn false");
        Assert.Equal(1, p._selectWarrior);
        Assert.Contains("no button", Program.Run("click PlayerState.SelectWarriorBtn"));  // not owned
        // After the pack, two presses of the true arrow go from 1 to 0 and wrap to 6, the last of
        // the seven boxes, which can now be selected.
        Find<ShopManager>().GetSpecial("limited_warrior_pack_tier15");
        Run("click PlayerState.SelectArrowBtn true");
        Run("click PlayerState.SelectArrowBtn true");
        Assert.Equal(6, p._selectWarrior);
        Assert.True(p._warriorBox[6].activeSelf && !p._warriorBox[0].activeSelf);
        Run("click PlayerState.SelectWarriorBtn");
        // Only the seventh animator's object may be active after selecting 6, and again after
        // Restart, where _warriorId must still be 6.
        var robot = new[] { false, false, false, false, false, false, true };
        Assert.Equal(robot, p._playerAnimator.Select(a => a.gameObject.activeSelf));
        Restart();
        p = Player;
        Assert.Equal(6, p._warriorId);
        Assert.Equal(robot, p._playerAnimator.Select(a => a.gameObject.activeSelf));
        // Ten seconds with warrior 6 must still give a kill.
        Run("wait 10");
        Assert.True(Gen._curMonKillCount >= 1);
    }

    [Fact]
    public void RageAndLightningRunOnTheirCooldowns()
    {
        var p = Player;
        var modes = Stage._warriorUpgrade._modes;
        Assert.True(modes[0]._lockBtn.activeSelf && !modes[0]._totalBtn.activeSelf);
        // Zero critical rates keep hits at exactly _totalDamage, and a crazy damage rate of 100
        // doubles them, as the hp check below requires.
        Gm._coin = 1e9;
        p._criticalRate = new[] { 0, 0 };
        p._crazyModeDmgRate = 100;
        // Buying one level from 49 reaches 50, which must unlock the first two modes at level 1
        // and leave the last two locked.
        Stage._warriorUpgrade._curLevel = 49;
        Run("click GameManager.ClickMainBtn 1");
        Run("click WarriorUpgrade_Level.CheckPrice");
        Run("click GameManager.ClickBackBtn");
        Assert.Equal(new[] { 1, 1, 0, 0 }, modes.Select(m => m._curLevel));
        Assert.Equal(new[] { false, false, true, true }, modes.Select(m => m._lockBtn.activeSelf));
        Run("wait 2");
        Assert.Equal("Start", p._skillOnOff[0]._timerCountText.text);
        Assert.Equal("Start", p._skillOnOff[1]._timerCountText.text);

        while (p._monsterDamage == null) Run("wait 0.2");
        // Rage must show the first body, set move speed to 100 and hide its own skill button.
        Run("click PlayerState.CrazyAttackStart false");
        Assert.True(p._crazyMode && p._crazyBody[0].activeSelf);
        Assert.Equal(100, p._moveSpeedTotal);
        var monster = p._monsterDamage;
        double hp = monster._curHp;
        p.StartAttack();
        // With rate 100 one attack takes twice _totalDamage: for example, 1,000 total damage drops
        // hp by 2,000.
        Assert.Equal(hp - 2 * p._totalDamage, monster._curHp);
        Assert.False(p._skillOnOff[0].gameObject.activeSelf);
        // After the rage time plus half a second everything must be back, with the cooldown
        // showing 300 seconds minus the rage time, for example 04:30 for a 30-second rage.
        Run($"wait {p._crazyModeTime + 0.5f}");
        Assert.False(p._crazyMode || p._crazyBody[0].activeSelf);
        Assert.Equal(0, p._moveSpeedTotal);
        Assert.True(p._skillOnOff[0].gameObject.activeSelf);
        Assert.Equal(string.Format("{0:mm\\:ss}", TimeSpan.FromSeconds(300 - p._crazyModeTime)), p._skillOnOff[0]._timerCountText.text);

        while (p._monsterDamage == null) Run("wait 0.2");
        var target = p._monsterDamage;
        hp = target._curHp;
        // Lightning must take off _criLightningDmg at once and hide its button for one second,
        // after which the cooldown shows 04:00.
        Run("click PlayerState.LightningCriStart");
        Assert.Equal(hp - p._criLightningDmg, target._curHp);
        Assert.False(p._skillOnOff[1].gameObject.activeSelf);
        Run("wait 1");
        Assert.True(p._skillOnOff[1].gameObject.activeSelf);
        Assert.Equal("04:00", p._skillOnOff[1]._timerCountText.text);
    }

    [Fact]
    public void SkillCooldownUpgradeCostsCoins()
    {
        var mode = Find<WarriorUpgrade_CrazyMode>();
        Run("click GameManager.ClickMainBtn 6");
        // Before CheckOpen the upgrade's button is not reachable.
        Assert.Contains("no button", Program.Run("click WarriorUpgrade_CrazyMode.CheckPrice"));  // locked
        mode.CheckOpen();  // as warrior level 25 does
        // Without coins the first press raises CautionPopUp(0) and the level stays 1; 30 coins
        // then buy level 2 and leave 0.
        Run("click WarriorUpgrade_CrazyMode.CheckPrice");
        Assert.True(Caution(0));
        Assert.Equal(1, mode._curLevel);
        Gm._coin = 30;
        Run("click WarriorUpgrade_CrazyMode.CheckPrice");
        Assert.Equal(2, mode._curLevel);
        Assert.Equal(0, Gm._coin);
        // Level 2 must set the delay to 290, and the level must survive Restart.
        Assert.Equal(290, mode._autoMakeOnOff._delayTime);
        Restart();
        Assert.Equal(2, Find<WarriorUpgrade_CrazyMode>()._curLevel);
    }
}

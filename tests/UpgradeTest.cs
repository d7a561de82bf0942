/*
 * Tests for the coin and diamond upgrades, warrior level, artifacts and weapon book. They drive
 * the game through Run command strings ("click", "wait", "drag", "show") and read component fields
 * directly. Buy is one purchase attempt: it opens the right main panel, presses CheckPrice and
 * returns to the main screen. Most tests assert effects, call Restart, then assert again. The Gm,
 * Player and State properties call Find on every access, so reads after Restart look up the
 * current objects instead of holding earlier references.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Upgrades (coins and diamonds), warrior level, artifacts and the weapon book.</summary>
public class UpgradeTest : GameTest
{
    /// <summary>
    /// Collects every component on Engine.Objects and keeps only those whose exact runtime type is
    /// T, so subclasses of T are skipped. It then returns the n-th match; ElementAt throws if there
    /// are fewer than n+1.
    /// </summary>
    static T One<T>(int n = 0) where T : Component =>
        Engine.Objects.SelectMany(o => o.GetComponents<Component>()).OfType<T>().Where(c => c.GetType() == typeof(T)).ElementAt(n);

    GameManager Gm => Find<GameManager>();
    PlayerState Player => Find<PlayerState>();
    /// <summary>
    /// Reads the PlayerWpState on the i-th entry of ParentComponent._equips. Tests read different
    /// indices for one upgrade, so the effect is asserted on several equips.
    /// </summary>
    PlayerWpState State(int i) => Find<ParentComponent>()._equips[i].GetComponent<PlayerWpState>();

    // The coin upgrades and the level are on panel 1, the artifacts on 3, the diamond upgrades and skills on 6.
    static readonly string[] CoinUpgrades = { "WarriorUpgrade_MakeTime", "WarriorUpgrade_MakeMax", "Upgrade_MaxPut", "WarriorUpgrade_CriDmg",
        "WarriorUpgrade_Magic", "WarriorUpgrade_AttackSpeed", "WarriorUpgrade_MoveSpeed", "WarriorUpgrade_CriRate", "WarriorUpgrade_DoubleMake",
        "WarriorUpgrade_MakeStar", "WarriorUpgrade_Level", "WarriorUpgrade_LvFast" };

    /// <summary>Opens each upgrade's panel, presses its buy button and goes back to the main screen.</summary>
    static void Buy(params string[] names)
    {
        foreach (var n in names)
        {
            // Picks the panel: names in CoinUpgrades go to 1, "ArtifactManager" to 3, any other
            // name to 6. For example, "WarriorUpgrade_GameSpeed" goes to 6.
            Run("click GameManager.ClickMainBtn " + (CoinUpgrades.Contains(n) ? 1 : n == "ArtifactManager" ? 3 : 6));
            Run("click " + n + ".CheckPrice");
            // Each name ends on the main screen, so the next ClickMainBtn starts from there.
            Run("click GameManager.ClickBackBtn");
        }
    }

    [Fact]
    public void CoinUpgradesTakeCoinsApplyTheirEffectsAndKeepThemAfterRestart()
    {
        Gm._coin = 1000;
        Buy("WarriorUpgrade_MakeTime", "WarriorUpgrade_MakeMax", "Upgrade_MaxPut", "WarriorUpgrade_CriDmg", "WarriorUpgrade_Magic",
            "WarriorUpgrade_CriRate", "WarriorUpgrade_DoubleMake", "WarriorUpgrade_MakeStar", "WarriorUpgrade_AttackSpeed", "WarriorUpgrade_MoveSpeed");
        // Ten upgrades at 10 coins each; coins are saved with each level.
        Assert.Equal(900, Gm._coin);
        // The "Coin" tag in Save.txt already holds the spent total right after buying, before any
        // Restart.
        Assert.Equal(900, ES2.Load<double>("Save.txt?tag=Coin"));
        Assert.Contains("Upgrades/MakeTime/_curLevelText: 1", Run("show"));
        // Runs the same checks twice: once on the live game, then once more after the single
        // Restart at the end of the first pass.
        for (int restart = 0; restart < 2; restart++)
        {
            var gm = Gm;
            // _defaultMakeTime is a float, so it is compared to 3 decimal places.
            Assert.Equal(4.9f, gm._defaultMakeTime, 3);
            Assert.Equal(2, gm._makeNum);
            Assert.Equal(16, gm._maxPutNum);
            Assert.True(gm._pocketCol[1].activeSelf);
            Assert.Equal(51, Player._criticalDamage);
            Assert.Equal(1, State(2)._upGradeBonus);
            Assert.Equal(2f, Player._attackSpeedRate[0]);
            Assert.Equal(2f, Player._moveSpeedRate[0]);
            Assert.Equal(51, Player._criticalRate[0]);
            Assert.Equal(1, gm._doubleRate);
            Assert.Equal(21, gm._starRate);
            if (restart == 0) Restart();
        }
        Assert.Equal(900, Gm._coin);
        // Two items per make reach the board.
        int before = Gm._curPutNum[0];
        Run("click GameManager.ClickMakeBtn");
        // With _makeNum at 2, one make click raises the board count by 2.
        Assert.Equal(before + 2, Gm._curPutNum[0]);
    }

    [Fact]
    public void ShortOfCoinsOrDiamondsShowsTheCautionAndABuyReTintsTheOtherButtons()
    {
        // With both currencies at zero, every purchase below must fail.
        Gm._coin = 0;
        Gm._diamond = 0;
        Buy("WarriorUpgrade_AttackSpeed");
        // The tests expect a coin shortfall to show Caution(0) and a diamond shortfall to show
        // Caution(1).
        Assert.True(Caution(0));
        Buy("WarriorUpgrade_MakeBonus");
        Assert.True(Caution(1) && !Caution(0));
        Buy("WarriorUpgrade_Level");
        Assert.True(Caution(0));
        Buy("WarriorUpgrade_LvFast");
        Assert.True(Caution(1));
        Buy("ArtifactManager");
        Assert.True(Caution(1));
        // A zero sum means none of the four failed purchases raised a level.
        Assert.Equal(0, One<WarriorUpgrade_AttackSpeed>()._curLevel + One<WarriorUpgrade_MakeBonus>()._curLevel
            + One<WarriorUpgrade_Level>()._curLevel + One<WarriorUpgrade_LvFast>()._curLevel);
        Assert.Equal(0, Find<ArtifactManager>()._artifacts.Sum(a => a._curLevel));

        // 15 coins buy one 10-coin upgrade; the 5 left tint every 10-coin button as too dear.
        Gm._coin = 15;
        Buy("WarriorUpgrade_MakeTime");
        var colors = Find<CheckPriceColor>();
        // After the buy leaves 5 coins, the untouched MakeMax button shows the not-buy colour.
        Assert.Equal(colors._notBuyColor, One<WarriorUpgrade_MakeMax>()._buyBtnImage.color);
        Gm._coin = 1000;
        Buy("WarriorUpgrade_MakeTime");
        // Another purchase with 1000 coins re-tints the same button to the buy colour.
        Assert.Equal(colors._buyColor, One<WarriorUpgrade_MakeMax>()._buyBtnImage.color);
    }

    [Fact]
    public void GameSpeedKeepsTheSameSpeedAfterRestartAndShowsMaxAtTheTop()
    {
        Gm._diamond = 10000;
        // Five purchases take GameSpeed to its top level.
        for (int i = 0; i < 5; i++) Buy("WarriorUpgrade_GameSpeed");
        var speed = One<WarriorUpgrade_GameSpeed>();
        Assert.Equal(5, speed._curLevel);
        Assert.Equal("Max", speed._priceText.text);
        Assert.False(speed._buyBtn.interactable);
        Run("click GameManager.ClickMainBtn 6");
        // Program.Run is called directly so its text can be inspected. The test expects the click
        // command to report "no button" once the buy button is not interactable.
        Assert.Contains("no button", Program.Run("click WarriorUpgrade_GameSpeed.CheckPrice"));
        Assert.Equal(75, Player._masterSpeed);
        // Keeps the displayed MakeTime info line so the check after Restart shows that the text is
        // unchanged.
        string makeTime = Run("show").Split('\n').First(l => l.Contains("MakeTime/_curInfoText"));
        Restart();
        Assert.Equal(75, Player._masterSpeed);
        // The 10000 diamonds are all spent, and that stays true after Restart.
        Assert.Equal(0, Gm._diamond);
        Assert.Contains(makeTime, Run("show"));
    }

    [Fact]
    public void WarriorLevelFillsTheBarOpensTheFirstSkillAndTheBonusDoublesEveryPower()
    {
        Gm._coin = 100000;
        Gm._diamond = 5;
        var level = One<WarriorUpgrade_Level>();
        // Twenty-five level purchases; the coin budget covers them. The tests expect this to show
        // the bonus button and open the first skill, CrazyMode.
        for (int i = 0; i < 25; i++) Buy("WarriorUpgrade_Level");
        Assert.Equal(25, State(1)._warriorBonus[0]);
        Assert.True(level._bonusBtn.activeSelf);
        Assert.Equal(1, One<WarriorUpgrade_CrazyMode>()._curLevel);
        double power = Player._totalDamage;
        Run("click GameManager.ClickMainBtn 1");
        Run("click WarriorUpgrade_Level.ClickBonus");
        Assert.Equal(1, level._curRoot);
        Assert.False(level._bonusBtn.activeSelf);
        Assert.Equal(2, State(0)._totalRoot);
        // Allows ±1 around double the damage measured before the bonus was claimed.
        Assert.InRange(Player._totalDamage, 2 * power - 1, 2 * power + 1);

        Buy("WarriorUpgrade_LvFast");
        // The 5 diamonds set earlier are exactly spent by LvFast.
        Assert.Equal(0, Gm._diamond);
        Assert.Equal(10, State(3)._warriorBonus[1]);
        Restart();
        level = One<WarriorUpgrade_Level>();
        // One tuple comparison checks the level, root and LvFast level together.
        Assert.Equal((25, 1, 1), (level._curLevel, level._curRoot, One<WarriorUpgrade_LvFast>()._curLevel));
        Assert.Equal(2, State(2)._totalRoot);
        Assert.Equal(10, State(0)._warriorBonus[1]);
    }

    [Fact]
    public void DiamondUpgradesTakeDiamondsApplyTheirEffectsAndKeepThemAfterRestart()
    {
        Gm._diamond = 1000;
        // Stores the per-kill pay before the purchases. At the end it must equal this value times
        // 1.1, rounded; for example 50 becomes 55.
        double coin = Find<Generator>()._monsterCoin;
        Buy("WarriorUpgrade_MakeBonus", "WarriorUpgrade_AddCoin", "WarriorUpgrade_OffAddCoin", "WarriorUpgrade_Pet",
            "WarriorUpgrade_MakeFastRate", "WarriorUpgrade_BonusStar", "WarriorUpgrade_CombineStar", "WarriorUpgrade_MakeSave");
        // 5 + 5 + 5 + 250 + 10 + 5 + 5 + 5
        Assert.Equal(710, Gm._diamond);
        for (int restart = 0; restart < 2; restart++)
        {
            var gm = Gm;
            var equips = Find<ParentComponent>()._equips;
            Assert.Equal(1, gm._makeBonus);
            Assert.Equal(10, gm._getCoinRate[0]);
            Assert.Equal(1, One<WarriorUpgrade_OffAddCoin>()._curLevel);
            Assert.Equal(2, Find<EquipPet>()._maxPutPetNum);
            Assert.Equal(100, State(3)._upGradeBonus);
            Assert.Equal(10, gm._makeFastRateUp);
            Assert.Equal(2, Find<EquipStar>()._bonusStar[0]);
            Assert.All(equips, e => Assert.Equal(21, e._combineStarRate));
            Assert.All(equips, e => Assert.Equal(1, e._makeSaveRate));
            if (restart == 0) Restart();
        }
        Assert.Equal(710, Gm._diamond);
        // The coin bonus reaches a kill's pay: 10 % more.
        Assert.Equal(Math.Round(coin * 1.1), Find<Generator>()._monsterCoin);
    }

    [Fact]
    public void InitTearUpRaisesTheDefaultTierAndClearsTheItemsBelowIt()
    {
        Gm._diamond = 50;
        Run("click GameManager.ClickMakeBtn");
        Run("wait 1");
        // One make click puts 2 items on board 0.
        Assert.Equal(2, Gm._curPutNum[0]);
        Buy("Upgrade_InitTearUp");
        Run("wait 1");
        Assert.Equal(0, Gm._diamond);
        Assert.Equal(2, Find<ParentComponent>()._equips[0]._defaultTearLevel);
        // Keeps only the "show" lines for board 0, then takes a 21-character slice from index 9 of
        // each line.
        var board = Run("show").Split('\n').Where(l => l.StartsWith("board 0")).ToList();
        Assert.Equal(new[] { "Weapon2(Clone) tier 2" }, board.Select(l => l.Substring(9, 21)));
        // The board count drops from 2 to 1.
        Assert.Equal(1, Gm._curPutNum[0]);
        // Only the first equip's default tier rises; the second equip stays at 1.
        Assert.Equal(1, Find<ParentComponent>()._equips[1]._defaultTearLevel);
        Restart();
        // The raised tier is still there after Restart.
        Assert.Equal(2, Find<ParentComponent>()._equips[0]._defaultTearLevel);
    }

    [Fact]
    public void ArtifactTakes15DiamondsAndLevelsOneArtifactTheWarriorLevelAllows()
    {
        // Seeding UnityEngine.Random makes the artifact choices repeat on each run.
        UnityEngine.Random.InitState(7);
        var arts = Find<ArtifactManager>()._artifacts;
        // 45 diamonds pay for exactly three 15-diamond purchases.
        Gm._diamond = 45;
        for (int i = 0; i < 3; i++) Buy("ArtifactManager");
        Assert.Equal(0, Gm._diamond);
        Assert.Equal(3, arts.Sum(a => a._curLevel));
        // Below warrior level 25 the first three are closed.
        Assert.All(arts.Take(3), a => Assert.Equal(0, a._curLevel));
        Assert.Contains("popup: _artifactPopUp", Run("show"));

        // Only the three closed ones are below their top: nothing is spent or levelled.
        foreach (var a in arts.Skip(3)) a._curLevel = a._maxLevel;
        Gm._diamond = 15;
        Buy("ArtifactManager");
        // No artifact can be levelled, so the 15 diamonds are kept.
        Assert.Equal(15, Gm._diamond);
        Assert.All(arts.Take(3), a => Assert.Equal(0, a._curLevel));

        // Only the make-speed artifact is left below its top: it is the one levelled, to its top.
        foreach (var a in arts) a._curLevel = a._maxLevel - (a is Artifact_18 ? 1 : 0);
        Gm._diamond = 15;
        Buy("ArtifactManager");
        // The one open level takes Artifact_18 to its top, and _artifactSpeed reads 25.
        Assert.Equal(25f, Gm._artifactSpeed);
        Assert.Contains("_artifactTitleText: Artifact 18", Run("show"));
        Assert.Equal("Max", Find<ArtifactManager>()._priceText.text);
        Restart();
        Assert.Equal(25f, Gm._artifactSpeed);
        // After Restart, Artifact_18 still shows level 50.
        Assert.Equal(50, Find<ArtifactManager>()._artifacts.OfType<Artifact_18>().Single()._curLevel);
    }

    [Fact]
    public void ANewRecordFillsTheBookWhoseRewardPaysOnceAndWaitsThroughRestarts()
    {
        Run("click GameManager.ClickMakeBtn");
        Run("wait 1");
        // Takes the active children tagged "Equip" under the first _tapForder entry; the make
        // click above put them there.
        var items = Gm._tapForder[0].transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.CompareTag("Equip")).ToList();
        Vector3 a = items[0].position, b = items[1].position;
        // Drags the first item onto the second. The invariant format keeps the coordinates
        // culture-neutral, with a dot as the decimal mark.
        Run(FormattableString.Invariant($"drag {a.x} {a.y} {b.x} {b.y}"));
        Run("wait 1");
        var book = One<WeaponBook>();
        Assert.True(book._reward[1].activeSelf && book._btnMark.activeSelf);
        // A _rewardState entry of 1 marks the book's second reward as waiting.
        Assert.Equal(1, book._rewardState[1]);
        Run("click GameManager.ClickMainBtn 2");
        Run("click WeaponBook.ClickBookBtn 2");
        Assert.Contains("_bookTitleText: Weapon 2", Run("show"));

        Restart();
        // Two Restarts in a row check that the waiting reward survives more than one reload.
        Restart();
        book = One<WeaponBook>();
        Assert.True(book._reward[1].activeSelf && book._bookMark.activeSelf);
        Run("click GameManager.ClickMainBtn 2");
        Run("click WeaponBook.ClickRewardBtn 2");
        // Claiming the reward pays 10 diamonds and hides both the reward and the button mark.
        Assert.Equal(10, Gm._diamond);
        Assert.False(book._reward[1].activeSelf || book._btnMark.activeSelf);
        // The test expects a second claim to find no button, so the reward pays only once.
        Assert.Contains("no button", Program.Run("click WeaponBook.ClickRewardBtn 2"));
        Restart();
        Assert.False(One<WeaponBook>()._reward[1].activeSelf);
        // After Restart the reward stays claimed and the diamond count is unchanged.
        Assert.Equal(10, Gm._diamond);
    }
}

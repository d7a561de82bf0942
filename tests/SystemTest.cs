/*
 * Drives the game through Program.Run commands (click, tap, drag, wait, key, pause, resume), each
 * test starting from the fresh data folder GameTest sets up. Persisted state is read straight from
 * Save.txt through ES2, and Restart quits and starts again in the same folder, so values seen
 * before it can be compared with those loaded after it. OpenBag and Merge build board states by
 * tapping and dragging objects at their on-screen positions. Seeding UnityEngine.Random at the
 * start of a test makes bag and item outcomes repeatable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using JsonFx.Json;
using UnityEngine;
using Xunit;

/// <summary>Save and load, options, review, the back key, first play and the cheat buttons.</summary>
public class SystemTest : GameTest
{
    /// <summary>
    /// These are properties, so each use looks the object up again; after Restart they reach the
    /// newly built scene, not the objects from before it.
    /// </summary>
    GameManager Gm => Find<GameManager>();
    PopUpManager PopUp => Find<PopUpManager>();
    OptionManager Option => Find<OptionManager>();
    ParentComponent Pc => Gm.transform.root.GetComponent<ParentComponent>();
    WarriorUpgrade_Level Level => Find<StageManager>()._warriorUpgrade;
    /// <summary>
    /// Loads the whole file on every use, so each read sees what was last written, including writes
    /// made by autosave or quit.
    /// </summary>
    static ES2Data Saved => ES2.LoadAll("Save.txt");

    // Tiers on a board: items, then goblin bags (as negative numbers), sorted.
    string Board(int tab) => string.Join(",", Gm._tapForder[tab].transform.Cast<Transform>().Where(c => c.gameObject.activeSelf)
        .Select(c => c.GetComponent<MouseEventGobline>() is MouseEventGobline g ? -g._tearLevel : c.GetComponent<MouseEventEquip>()?._tearLevel ?? 0)
        .OrderBy(t => t));

    // Opens the first goblin bag on a board by tapping it.
    void OpenBag(int tab)
    {
        Run("click ClickPannel#2.ClickPanelBtn " + tab);
        // First() throws when the board has no goblin bag, so a caller must grant one first, as
        // the tests do with GetShopItem.
        var bag = Gm._tapForder[tab].GetComponentsInChildren<MouseEventGobline>().First();
        Run("tap " + P(bag.transform.position));
        // The wait lets the opening finish before the board is read again.
        Run("wait 1");
    }

    // Makes a second tier-1 item on a board and drags one onto the other.
    void Merge(int tab)
    {
        Run("click ClickPannel#2.ClickPanelBtn " + tab);
        Run("wait 6");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 1");
        // The drag below needs at least two tier-1 items on this board; with fewer, ones[1]
        // throws.
        var ones = Gm._tapForder[tab].GetComponentsInChildren<MouseEventEquip>().Where(m => m._tearLevel == 1).ToList();
        Run("drag " + P(ones[0].transform.position) + " " + P(ones[1].transform.position));
        Run("wait 1");
    }

    [Fact]
    public void PlaySavedOnQuitComesBackOnTheNextStart()
    {
        // The seed fixes what the bags and the make button yield, so the board string asserted
        // below stays the same from run to run.
        UnityEngine.Random.InitState(1);
        Run("wait 30");
        // Pays for the 25 warrior level-ups that follow; the restart check expects exactly level
        // 25.
        Gm._coin += 1000;
        Run("click GameManager.ClickMainBtn 1");
        for (int i = 0; i < 25; i++) Run("click WarriorUpgrade_Level.CheckPrice");
        Run("click Upgrade_MaxPut.CheckPrice");  // opens bag 1
        Run("click GameManager.ClickBackBtn");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 6");
        Run("click GameManager.ClickPocketBtn 1");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 1");
        // Two tier-10 goblin bags on each of boards 0-2; one of each is opened: a record of 10.
        Find<GoblineShop>().GetShopItem(0);  // as a pack grants them
        Find<GoblineShop>().GetShopItem(0);
        // After each bag is opened, one tier-10 bag is still left on each of boards 2, 1 and 0.
        for (int tab = 2; tab >= 0; tab--) OpenBag(tab);
        Run("click StageManager.ClickChapterBtn 2");
        Run("click StageManager.ClickStart");
        Run("wait 2");
        Assert.Equal(2, Find<Generator>()._curChapter);

        // Snapshots taken just before the restart, compared field by field once the game has
        // loaded again.
        double coin = Gm._coin;
        string[] boards = Enumerable.Range(0, 4).Select(Board).ToArray();
        string[] counts = Gm._curPutNumText.Select(t => t.text).ToArray();
        // Board sorts ascending and writes bags as negative tiers, so the bag left on board 0
        // comes first as -10 and the opened bag's tier-10 item comes last as 10.
        Assert.StartsWith("-10,1,1,1,", boards[0]);
        Assert.EndsWith(",10", boards[0]);
        Restart();

        Assert.Equal(coin, Gm._coin);
        Assert.Equal(25, Level._curLevel);
        Assert.Equal(boards, Enumerable.Range(0, 4).Select(Board).ToArray());
        Assert.Equal(counts, Gm._curPutNumText.Select(t => t.text).ToArray());
        // One tier-10 record on each of the first three equips, from the three bags opened above.
        Assert.Equal(new[] { 10, 10, 10 }, Pc._equips.Take(3).Select(e => e._maxMakeTearLevel));
        Assert.Equal(1, Pc._weaponBook[0]._rewardState[9]);
        Assert.Equal(2, Find<StageManager>()._chapNum);
        Assert.Equal(2, Find<Generator>()._curChapter);
    }

    [Fact]
    public void AutosaveAndPauseSaveAndResumeAppliesTheTimeAway()
    {
        UnityEngine.Random.InitState(2);
        Run("wait 10");
        Run("click GameManager.ClickMakeBtn");
        // 10 + 280 = 290 seconds have passed, still short of the five-minute autosave, so no SNUM
        // tag exists yet.
        Run("wait 280");
        Assert.False(Saved.TagExists("SNUM"));
        // 290 + 11 = 301 seconds crosses the 300-second mark, so the first autosave has now run.
        Run("wait 11");
        // The 5-minute autosave: the boards and balances, and the autosave count.
        Assert.Equal(1, Saved.Load<int>("SNUM"));
        Assert.Equal(2, Saved.Load<int>("LC0"));
        Assert.Equal(Gm._coin, Saved.Load<double>("Coin"), 0);

        // The first offline reward is handled once the start's news chain ends; later ones on resume.
        Run("pause");
        Assert.True(Saved.TagExists("ET"));
        // Moves the saved ET time two hours back, so the resume sees two hours away and the
        // offline reward is not "X 0".
        ES2.Save(DateTime.Now.AddHours(-2).ToString(), "Save.txt?tag=ET");
        Run("resume");
        Assert.True(PopUp._offLineRewardPopUp.gameObject.activeSelf);
        Assert.NotEqual("X 0", PopUp._offLineRewardText.text);

        // A restore (the backup's or the cloud's) of a save without the pet board's item count: it
        // replaces the save, saves to the cloud again, and no autosave overwrites it.
        var nanoo = Find<NaNooManager>();
        // The save round-trips as a string dictionary, so dropping one key gives a save that lacks
        // only LC3.
        var old = JsonReader.Deserialize<Dictionary<string, string>>(nanoo.JsonSave());
        old.Remove("LC3");
        nanoo.JsonLoad(JsonWriter.Serialize(old));
        Assert.False(Saved.TagExists("LC3"));
        Run("click OptionManager.SetOption");
        Run("click PopUpManager.LoadPopUp 0");
        Run("click NaNooManager.StorageSave");
        // The wait below lasts 300 seconds, the autosave period timed above, yet the saved coin
        // must stay as it was.
        double coin = Saved.Load<double>("Coin");
        Run("wait 300");
        Assert.Equal(coin, Saved.Load<double>("Coin"));
    }

    [Theory]
    [InlineData("flag", true)]
    [InlineData("missing", true)]
    [InlineData("low", true)]
    [InlineData("intact", false)]
    [InlineData("nokey", false)]
    public void QuitWritesTheBackupAndABrokenSaveRestoresFromIt(string save, bool restored)
    {
        UnityEngine.Random.InitState(3);
        // Merge makes a tier-2 item on board 0, which is why a restored save has MMTLv0 = 2.
        Merge(0);
        // The backup written at quit holds 777, while the save is set to 5 below, so the coin
        // shows which of the two was loaded.
        Gm._coin = 777;
        Engine.Quit();
        Assert.True(ES2.Exists("ExtraSave01.txt"));

        // The save as the next start finds it; the "Save" key exists once a review was answered.
        ES2.Save(5.0, "Save.txt?tag=Coin");
        // "flag" sets the Save key to 1, the others set it to 0, and "nokey" leaves it unset.
        if (save != "nokey") PlayerPrefs.SetInt("Save", save == "flag" ? 1 : 0);
        // "nokey" also deletes MMTLv0 yet expects no restore: without the Save key a missing
        // MMTLv0 is not treated as broken.
        if (save == "missing" || save == "nokey") ES2.Delete("Save.txt?tag=MMTLv0");
        // 1 is below the 2 in the backup, which counts as broken.
        if (save == "low") ES2.Save(1, "Save.txt?tag=MMTLv0");
        Start();
        Assert.Equal(restored, PopUp._saveLoadPopUp.gameObject.activeSelf && PopUp._saveLoadExplain[1].activeSelf);
        Assert.Equal(restored ? 777 : 5, Saved.Load<double>("Coin"));
        Assert.Empty(Engine.Exceptions);
        if (!restored) return;
        // Restored from the backup written by the quit before; the next start loads it.
        Assert.Equal(0, PlayerPrefs.GetInt("Save"));
        Assert.Equal(2, Saved.Load<int>("MMTLv0"));
        Restart();
        Assert.Equal(777, Gm._coin);
        Assert.False(PopUp._saveLoadPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void OptionsSwitchAndAreSavedAndTheAlarmSchedulesReminders()
    {
        Run("click OptionManager.SetOption");
        Assert.True(Option.GetComponent<ClickPannel>()._panels[2].activeSelf);
        Run("click OptionManager.SetOnOff 0");
        Run("click OptionManager.SetOnOff 1");
        Assert.False(Option._music[0].activeSelf);
        Assert.False(Option._music[1].activeSelf);
        Assert.True(Option._xBtn[1].activeSelf);
        // Option 1 is switched twice, so after the restart xBtnOn is true, false, false and
        // music[1] is active again.
        Run("click OptionManager.SetOnOff 1");
        Run("click ClickPannel.OptionClickPanelBtn 0");
        Run("click OptionManager.LanguageOnOff 1");
        Assert.True(Option._promiseKor.activeSelf);
        Assert.Equal(Option._onOffColor[1], Option._languageBtnColor[1].color);
        Find<EquipPet>()._maxMakeTearLevel = 5;  // the dungeon is open
        Run("click GameManager.ClickBackBtn");
        Run("click StageManager.ClickDungenBtn");
        Run("click StageManager.ClickStartDungen");

        Restart();
        Assert.Equal(new[] { true, false, false }, Option._xBtnOn);
        Assert.False(Option._music[0].activeSelf);
        Assert.True(Option._music[1].activeSelf);
        Assert.Equal(Option._onOffColor[1], Option._languageBtnColor[1].color);
        Assert.Equal(1, Saved.Load<int>("LangNum"));
        // The quit before, with the alarm on: a daily and a dungeon reminder.
        Engine.Quit();
        // Delays rounded to minutes: 1440 is 24 hours, 420 is 7 hours.
        Assert.Equal(new[] { 1440.0, 420.0 }, NotificationManager.Scheduled.Select(n => Math.Round(n.Delay.TotalMinutes)));
        Assert.Equal(Option._spMessage.text, NotificationManager.Scheduled[1].Message);

        Start();
        Run("click OptionManager.SetOption");
        Run("click OptionManager.SetOnOff 2");
        Assert.True(Option._xBtn[2].activeSelf);
        // Cleared, so the check below sees only what this quit schedules, with the alarm now off.
        NotificationManager.Scheduled.Clear();
        Engine.Quit();
        Assert.Empty(NotificationManager.Scheduled);
        Assert.Contains(StandIn.Lines, l => l.Contains("SetPushNotificationDisabled True"));
    }

    [Fact]
    public void TheFirstTierFiveRecordAsksForAReviewUntilAnswered()
    {
        UnityEngine.Random.InitState(5);
        Find<GoblineShop>().GetShopItem(0);
        OpenBag(1);
        Assert.True(PopUp._reviewPopUp.gameObject.activeSelf);
        Assert.True(Option._reviewTalk[0].activeSelf);
        Run("click OptionManager.ClickReviewBtn True");
        Assert.False(Option._reviewTalk[0].activeSelf);
        Assert.True(Option._reviewTalk[1].activeSelf);
        Assert.True(Saved.Load<bool>("Review"));
        // Hidden by hand, so the later checks see only a fresh showing of the review popup.
        PopUp._reviewPopUp.gameObject.SetActive(false);

        // Answered: no more asking, on this board or another, now or after a restart.
        OpenBag(0);
        Assert.False(PopUp._reviewPopUp.gameObject.activeSelf);
        Restart();
        Find<GoblineShop>().GetShopItem(0);
        OpenBag(2);
        Assert.False(PopUp._reviewPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeClosesAPopupThenOptionsThenAPanelThenAsksToExit()
    {
        Run("wait 2");
        // With every popup closed, the caution opened below is the only popup Escape can close.
        foreach (var a in PopUp._popUpTotal) a.gameObject.SetActive(false);
        var pages = Option.GetComponent<ClickPannel>()._panels;
        Run("click OptionManager.SetOption");
        Run("click GameManager.ClickMainBtn 3");  // another panel closes the options
        Assert.False(pages[2].activeInHierarchy);
        PopUp.CautionPopUp(0);
        Run("click OptionManager.SetOption");
        Run("click ClickPannel#0.OptionClickPanelBtn 1");

        // Each Escape closes one layer: the caution, then options page 1 back to page 2, then the
        // options, and only then the exit popup opens.
        Run("key Escape");
        Run("wait 1");
        Assert.False(PopUp._cautionPopUpAni.gameObject.activeSelf);
        Assert.True(pages[1].activeInHierarchy);
        Run("key Escape");
        Assert.True(pages[2].activeInHierarchy);
        Assert.False(pages[1].activeSelf);
        Run("key Escape");
        Assert.True(Gm._panel[0].activeSelf);
        Assert.False(pages[2].activeInHierarchy);
        Assert.False(PopUp._exitPopUp.gameObject.activeSelf);
        Run("key Escape");
        Assert.True(PopUp._exitPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void TheFirstTierTwoWeaponEndsFirstPlayForGood()
    {
        UnityEngine.Random.InitState(4);
        var guide = Find<PlayFirst>()._guide;
        Assert.True(guide.activeSelf);
        // The show command lists active objects, so the guide appears in it while first play
        // lasts.
        Assert.Contains("_guide", Run("show"));
        // A shield record does not end it.
        Merge(1);
        Assert.Equal(2, Pc._equips[1]._maxMakeTearLevel);
        Assert.True(guide.activeSelf);
        // A tier-2 record on board 0 ends first play, while the one on board 1 did not.
        Merge(0);
        Assert.False(guide.activeSelf);
        Assert.DoesNotContain("_guide", Run("show"));
        Restart();
        Assert.False(Find<PlayFirst>()._guide.activeSelf);
    }

    [Fact]
    public void CheatButtonsShowAndEndCooldownsAndLevelUp()
    {
        var cheat = Find<SkillCheat>();
        Run("click OptionManager.SetOption");
        Run("click SkillCheat.ViewCheat");
        Assert.All(cheat._cheatBtns, b => Assert.True(b.activeSelf));

        // The rage skill and the star drop on their cooldowns.
        cheat._modes[0].CheckOpen();  // as warrior level 25 does
        Run("wait 2");
        Run("click PlayerState.CrazyAttackStart False");
        Run("wait 20");
        var rage = cheat._modes[0]._autoMakeOnOff;
        // Twenty seconds after starting rage, more than 200 seconds of cooldown remain.
        Assert.True(rage._remainTime > 200);
        // Enough diamonds to buy the star drop, which locks its button on cooldown.
        Gm._diamond = 50;
        Run("click GameManager.ClickMainBtn 6");
        Run("click WarriorUpgrade_SpeedMakeStar.CheckPrice");
        Assert.True(cheat._star._lockBtn.activeSelf);
        Run("click GameManager.ClickMainBtn 6");
        Run("click SkillCheat.CheatSkill");
        Run("wait 2");
        // CheatSkill ends both cooldowns: rage is ready again and the star button is unlocked.
        Assert.Equal("Start", rage._timerCountText.text);
        Assert.False(cheat._star._lockBtn.activeSelf);

        // The artifact's own free level-up; its button hides at the top level.
        var art = Find<ArtifactManager>()._artifacts[3];
        Run("click GameManager.ClickMainBtn 3");
        Run("click Artifact_03.UpgradePublic");
        Assert.Equal(1, art._curLevel);
        // Artifact level 1 sets the rage damage rate to 10.
        Assert.Equal(10, Find<PlayerState>()._crazyModeDmgRate);
        // At the top level, one more click hides the artifact's cheat button instead of raising
        // the level.
        art._curLevel = art._maxLevel;
        Run("click Artifact_03.UpgradePublic");
        Assert.False(art._cheatBtn.activeSelf);

        // Warrior level 2000, root 80, kept; its power at once and every mode open.
        Run("click GameManager.ClickMainBtn 6");
        Run("click WarriorUpgrade_Level.ClickWar");
        // Captured to check that the restart rebuilds the same total damage from the saved level
        // and root.
        double power = Find<PlayerState>()._totalDamage;
        Assert.All(cheat._modes, m => Assert.Equal(1, m._curLevel));
        Run("click OptionManager.SetOption");
        Run("click SkillCheat.ViewCheat");
        Assert.All(cheat._cheatBtns, b => Assert.False(b.activeSelf));
        Restart();
        Assert.Equal((2000, 80), (Level._curLevel, Level._curRoot));
        Assert.Equal(power, Find<PlayerState>()._totalDamage);
        Assert.Equal(1, Find<ArtifactManager>()._artifacts[3]._curLevel);
    }
}

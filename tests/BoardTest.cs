/*
 * Drives the merge boards through Run commands and checks items, counters, popups and saved
 * values. Items lists a board's active items by tier, and Drag builds one drag command from a
 * component's position to a point. Most facts make items, drag one onto another or onto a bag,
 * wait for the result and count tiers. Facts that depend on rolls seed Unity's random generator
 * themselves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boards: make, merge, stars, bags, goblin bags, tabs, auto make and combine, star drop.</summary>
public class BoardTest : GameTest
{
    GameManager Gm => Find<GameManager>();
    PopUpManager PopUp => Find<PopUpManager>();

    // Live items of a board (stars are tier 0), in scene order.
    List<MouseEventEquip> Items(int tab, int minTier = 1) => Gm._tapForder[tab].transform.Cast<Transform>()
        .Where(c => c.gameObject.activeSelf).Select(c => c.GetComponent<MouseEventEquip>())
        .Where(m => m != null && m._tearLevel >= minTier).ToList();

    /// <summary>
    /// The drag starts at the component's position at the time of the call and ends at the given
    /// world point.
    /// </summary>
    static void Drag(Component from, Vector3 to) => Run("drag " + P(from.transform.position) + " " + P(to));

    [Fact]
    public void MakeFillsTheWeaponAndPetBoardsUpToTheirLimit()
    {
        Random.InitState(1);
        // A star rate of 0 is set so the makes here give items, since stars are tier 0 and Items
        // would not count them.
        Gm._starRate = 0;
        // A new game starts with one counted item.
        Assert.Single(Items(0));
        // The counter text tracks Items: "1" at start, "2" after one make.
        Assert.Equal("1", Gm._curPutNumText[0].text);

        Run("click GameManager.ClickMakeBtn");
        Run("click GameManager.ClickMakeBtn");  // within the make time: nothing
        Run("wait 0.5");
        Assert.Equal(2, Items(0).Count);
        Assert.Equal("2", Gm._curPutNumText[0].text);

        // Tab 3 keeps its own count; a limit of 2 lets one make fill it while board 0 keeps its 2.
        Run("click ClickPannel#2.ClickPanelBtn 3");
        Assert.Equal(3, Gm._curTap);
        Gm._maxPutNum = 2;
        // Five seconds pass before each further make, since a press within the make time does
        // nothing.
        Run("wait 5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");
        Assert.Equal(2, Items(3).Count);
        Assert.Equal("2", Gm._curPutNumText[3].text);
        Assert.Equal(2, Items(0).Count);

        // Full: no item, CautionPopUp(2).
        Run("wait 5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");
        Assert.Equal(2, Items(3).Count);
        Assert.True(Caution(2));
        // No exception may have been raised by the game during the fact.
        Assert.Empty(UnityEngine.Engine.Exceptions);
    }

    [Fact]
    public void ANewGameAndItsRestartShowTheSamePower()
    {
        // Power texts must read the same after Restart as in the new game.
        var power = Gm._powerText.Select(t => t.text).ToArray();
        Restart();
        Assert.Equal(power, Gm._powerText.Select(t => t.text));
    }

    [Fact]
    public void MergeMakesTheNextTierAndRecordsANewOne()
    {
        Random.InitState(2);
        var eq = Find<ParentComponent>()._equips[0];
        // A fresh sprite marks _objects[1], so the checks below can tell when the warrior's sprite
        // is copied from it after the merge to tier 2.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        eq._objects[1].GetComponent<SpriteRenderer>().sprite = sprite;
        // Two makes 5.5 seconds apart give 3 items together with the starting one.
        Run("click GameManager.ClickMakeBtn");
        Run("wait 5.5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");
        var items = Items(0);
        Assert.Equal(3, items.Count);
        string power = Gm._powerText[0].text;

        // Dragging item 0 onto item 1 of the same tier must leave tiers 1 and 2 and a count of 2.
        Drag(items[0], items[1].transform.position);
        Run("wait 0.5");
        Assert.Equal(new[] { 1, 2 }, Items(0).Select(m => m._tearLevel).OrderBy(t => t));
        Assert.Equal("2", Gm._curPutNumText[0].text);
        Assert.True(PopUp._equipPopUp.gameObject.activeSelf);
        // The new record shows as reward state 1 in the book, is saved as 2 under MMTLv0, and
        // changes board 0's power text.
        Assert.Equal(1, eq._weaponBook._rewardState[1]);
        Assert.Equal(2, ES2.Load<int>("Save.txt?tag=MMTLv0"));
        Assert.NotEqual(power, Gm._powerText[0].text);
        var warrior = eq._objectSprite[Find<PlayerState>()._warriorId];
        Assert.NotSame(sprite, warrior.sprite);  // only after the popup's animation
        Run("wait 2");
        Assert.Same(sprite, warrior.sprite);
        Assert.Empty(UnityEngine.Engine.Exceptions);

        // Another tier: nothing merges.
        items = Items(0);
        Drag(items[1], items[0].transform.position);
        Run("wait 0.5");
        Assert.Equal(2, Items(0).Count);
        Assert.Equal("2", Gm._curPutNumText[0].text);
    }

    [Fact]
    public void MergeBonusAndMakeSaveRollsOnlyBelowTheTopFiveTiers()
    {
        Random.InitState(3);
        var eq = Find<ParentComponent>()._equips[0];
        Gm._makeFastRateArt[1] = 2000;  // the +2 roll always wins
        Run("click GameManager.ClickMakeBtn");
        Run("wait 5.5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 5.5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");

        // Record 1: the rolls are off, the merge gives tier 2.
        var items = Items(0);
        // With record 1, tier 1 is within the top five tiers, so there is no bonus roll: 1 and 1
        // give 2.
        Drag(items[0], items[1].transform.position);
        Run("wait 0.5");
        Assert.Contains(Items(0), m => m._tearLevel == 2);

        // Record 10: tier 1 + tier 1 gives tier 4.
        eq._maxMakeTearLevel = 10;
        items = Items(0).Where(m => m._tearLevel == 1).ToList();
        Drag(items[0], items[1].transform.position);
        Run("wait 0.5");
        Assert.Equal(new[] { 2, 4 }, Items(0).Select(m => m._tearLevel).OrderBy(t => t));
        Assert.Equal("2", Gm._curPutNumText[0].text);

        // Make save: the dragged item stays, one unit right, and the count stays.
        eq._makeSaveRate = 200;
        Run("wait 5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 5.5");
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");
        items = Items(0).Where(m => m._tearLevel == 1).ToList();
        Vector3 target = items[1].transform.position;
        Drag(items[0], target);
        Run("wait 0.5");
        // Before the drag the tiers are 1, 1, 2, 4; the merge adds a 2 and keeps the dragged 1,
        // giving 1, 2, 2, 4 and a count of 4.
        Assert.Equal(new[] { 1, 2, 2, 4 }, Items(0).Select(m => m._tearLevel).OrderBy(t => t));
        // Precision 3 lets float error pass in the one-unit shift.
        Assert.Equal(target.x + 1, items[0].transform.position.x, 3);
        Assert.Equal("4", Gm._curPutNumText[0].text);
    }

    [Fact]
    public void TwoStarsMergeIntoARolledTierUnlessTheBoardIsFull()
    {
        Random.InitState(4);
        var star = Find<EquipStar>();
        // A record of 5 bounds the rolled tier to 1..5.
        Find<ParentComponent>()._equips[0]._maxMakeTearLevel = 5;
        // Four stars are placed on board 0; tier 0 entries show only with minTier 0.
        for (int i = 0; i < 4; i++) star.CreateDefultEquip(0, 0);
        Run("wait 0.5");
        var stars = Items(0, 0).Where(m => m._tearLevel == 0).ToList();
        Assert.Equal(4, stars.Count);
        var item = Items(0)[0];

        // Two stars merged must leave two stars and one new item, while the counter, which skips
        // stars, reads 2.
        Drag(stars[0], stars[1].transform.position);
        Run("wait 0.5");
        Assert.Equal(2, Items(0, 0).Count(m => m._tearLevel == 0));
        var made = Items(0).Where(m => m != item).ToList();
        Assert.Single(made);
        Assert.InRange(made[0]._tearLevel, 1, 5);
        Assert.Equal("2", Gm._curPutNumText[0].text);

        // A limit of 2 makes the board full, so the next star merge must raise CautionPopUp(2) and
        // keep both stars.
        Gm._maxPutNum = 2;
        Drag(stars[2], stars[3].transform.position);
        Run("wait 0.5");
        Assert.True(Caution(2));
        Assert.Equal(2, Items(0, 0).Count(m => m._tearLevel == 0));

        // A star on an item: nothing (stars merge with stars).
        Gm._maxPutNum = 15;
        Drag(stars[3], item.transform.position);
        Run("wait 0.5");
        Assert.Equal(2, Items(0, 0).Count(m => m._tearLevel == 0));
        Assert.Equal(2, Items(0).Count);
    }

    [Fact]
    public void BagsTakeItemsAndShowTheirOwn()
    {
        Random.InitState(5);
        Gm._coin = 100;
        Run("click GameManager.ClickMainBtn 1");
        Run("click Upgrade_MaxPut.CheckPrice");  // capacity 16 opens bag 1
        Run("click GameManager.ClickBackBtn");
        // Bag components of all pocket objects, in _pocketCol order.
        var bags = Gm._pocketCol.Select(o => o.GetComponent<Bag>()).ToArray();
        Assert.True(bags[1].gameObject.activeSelf);
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");
        var items = Items(0);
        Vector3 home = items[0].transform.position;

        // Onto the current bag: the error sound, and the item goes home.
        Drag(items[0], bags[0].transform.position);
        Assert.True(Find<SoundManager>()._error._audioSource.isPlaying);
        Assert.Equal(home, items[0].transform.position);
        Assert.Equal(0, items[0]._pocketNum);

        // Dropped on bag 1, the item takes pocket 1 and moves 15 units left of home.
        Drag(items[0], bags[1].transform.position);
        Assert.Equal(1, items[0]._pocketNum);
        Assert.Equal(home.x - 15, items[0].transform.position.x);

        // Showing bag 1 brings item 0 back home and sends item 1 to its _movePos; showing bag 0
        // reverses both.
        Run("click GameManager.ClickPocketBtn 1");
        Assert.Equal(home, items[0].transform.position);
        Assert.Equal(items[1]._movePos, (Vector2)items[1].transform.position);
        Run("click GameManager.ClickPocketBtn 0");
        Assert.Equal(items[1]._oriPos, (Vector2)items[1].transform.position);
        Assert.Equal(home.x - 15, items[0].transform.position.x);
    }

    [Fact]
    public void GoblinBagsOpenIntoTheirTierOrTheDefaultOneUnlessTheBoardIsFull()
    {
        Random.InitState(6);
        var equips = Find<ParentComponent>()._equips;
        Find<GoblineShop>().GetShopItem(0);  // tier 10 bags on boards 0..2, as a pack grants them
        // The board 0 bag is tapped at its position and must open into a tier 10 item.
        var bag = Gm._tapForder[0].GetComponentInChildren<MouseEventGobline>();
        Run("tap " + P(bag.transform.position));
        Run("wait 0.5");
        Assert.Contains(Items(0), m => m._tearLevel == 10);
        // The counter reads 2 with the starting item, the record jumps to 10, and book entry 4 is
        // marked as reached too.
        Assert.Equal("2", Gm._curPutNumText[0].text);
        Assert.Equal(10, equips[0]._maxMakeTearLevel);
        Assert.Equal(1, equips[0]._weaponBook._rewardState[4]);  // a tier passed on the way

        Run("click ClickPannel#2.ClickPanelBtn 1");
        // Default tier 3, above the bag's tier 1, must give a tier 3 item.
        equips[1]._defaultTearLevel = 3;
        bag = Gm._tapForder[1].GetComponentInChildren<MouseEventGobline>();
        bag._tearLevel = 1;
        Run("tap " + P(bag.transform.position));
        Run("wait 0.5");
        Assert.Contains(Items(1), m => m._tearLevel == 3);

        // Full: the bag stays, CautionPopUp(2).
        Run("click ClickPannel#2.ClickPanelBtn 2");
        // A limit of 1 makes board 2 full with its starting item.
        Gm._maxPutNum = 1;
        bag = Gm._tapForder[2].GetComponentInChildren<MouseEventGobline>();
        Run("tap " + P(bag.transform.position));
        Run("wait 0.5");
        Assert.True(Caution(2));
        Assert.Single(Items(2));
        Assert.True(bag.gameObject.activeSelf);
    }

    [Fact]
    public void PanelsAndTabsSwitchWhatIsShownAndWhereMakingGoes()
    {
        // Panel 4 replaces panel 0 and shows _panelBacks[0]; the back button reverses it.
        Run("click GameManager.ClickMainBtn 4");
        Assert.True(Gm._panel[4].activeSelf);
        Assert.False(Gm._panel[0].activeSelf);
        Assert.True(Gm._panelBacks[0].activeSelf);
        Run("click GameManager.ClickBackBtn");
        Assert.True(Gm._panel[0].activeSelf);
        Assert.False(Gm._panel[4].activeSelf);
        Run("click ShopManager.ClickShopBtn"); // the shop button's own OnClick
        Assert.True(Gm._panel[4].activeSelf);
        Run("click GameManager.ClickBackBtn");

        Run("click ClickPannel#2.ClickPanelBtn 2");
        // Tab 2 becomes current and shown while tab 0 is hidden, and a make goes to board 2.
        Assert.Equal(2, Gm._curTap);
        Assert.True(Gm._tapForder[2].activeSelf);
        Assert.False(Gm._tapForder[0].activeSelf);
        Gm._starRate = 0;
        Run("click GameManager.ClickMakeBtn");
        Run("wait 0.5");
        Assert.Equal(2, Items(2).Count);

        // The book opens on the current tab.
        Run("click GameManager.ClickMainBtn 2");
        // The book's ClickPannel must show page 2, the current tab.
        var pages = Gm._panel[2].GetComponentInChildren<ClickPannel>()._panels;
        Assert.True(pages[2].activeSelf);
        Assert.False(pages[0].activeSelf);
    }

    [Fact]
    public void AutoMakeAndAutoCombineRunOnTheirTimers()
    {
        Random.InitState(7);
        Gm._starRate = 0;
        // The exact-type match drops subclasses of Upgrade_Auto; ordering by _saveNum fixes which
        // one is autos[0], whose level and timer are checked.
        var autos = UnityEngine.Object.FindObjectsOfType<Upgrade_Auto>().Where(u => u.GetType() == typeof(Upgrade_Auto)).OrderBy(u => u._saveNum).ToArray();
        Run("click GameManager.ClickMainBtn 6");
        Run("click Upgrade_Auto.CheckPrice");
        // Without diamonds the press raises CautionPopUp(1); with 100 it costs 50 and reaches
        // level 1.
        Assert.True(Caution(1));
        Assert.Equal(0, autos[0]._curLevel);

        Gm._diamond = 100;
        Run("click Upgrade_Auto.CheckPrice");
        Assert.Equal(1, autos[0]._curLevel);
        Assert.Equal(50, Gm._diamond);
        // Within 1.5 seconds the auto make adds an item, and its timer reads 01:00.
        Run("wait 1.5");
        Assert.Equal(2, Items(0).Count);
        Assert.Equal("01:00", autos[0]._autoMakeOnOff._timerCountText.text);

        Run("click Upgrade_Auto.ClickOnOffBtn");  // off
        Assert.False(autos[0]._timerBtn.activeInHierarchy);
        Gm._diamond += 100;
        Run("click Upgrade_Auto.CheckPrice");  // a shorter delay keeps the switch off
        Assert.False(autos[0]._timerBtn.activeInHierarchy);
        // The second upgrade combines the two tier 1 items into one tier 2, and with auto make off
        // 60 seconds add nothing.
        Run("click Upgrade_Auto#1.CheckPrice");
        Run("wait 1.5");
        Assert.Equal(new[] { 2 }, Items(0).Select(m => m._tearLevel));
        Run("wait 60");
        Assert.Single(Items(0));

        Run("click Upgrade_Auto.ClickOnOffBtn");  // on
        // Back on, 60 seconds make a second item, matching the 01:00 timer.
        Run("wait 60");
        Assert.Equal(2, Items(0).Count);
        Assert.Empty(UnityEngine.Engine.Exceptions);
    }

    [Fact]
    public void StarDropGivesTwentyStarsAndLocks()
    {
        var drop = Find<WarriorUpgrade_SpeedMakeStar>();
        Run("click GameManager.ClickMainBtn 6");
        // Without diamonds the press raises CautionPopUp(1) and the lock stays hidden.
        Run("click WarriorUpgrade_SpeedMakeStar.CheckPrice");
        Assert.True(Caution(1));
        Assert.False(drop._lockBtn.activeSelf);

        // 60 diamonds on tab 1 pay 50, show the lock, drop 20 stars on board 1 within 3 seconds,
        // start a timer reading 59:5 and some seconds, and save 10 diamonds under Dia.
        Gm._diamond = 60;
        Run("click ClickPannel#2.ClickPanelBtn 1");
        Run("click WarriorUpgrade_SpeedMakeStar.CheckPrice");
        Assert.Equal(10, Gm._diamond);
        Assert.True(drop._lockBtn.activeSelf);
        Run("wait 3");
        Assert.Equal(20, Items(1, 0).Count(m => m._tearLevel == 0));
        Assert.StartsWith("59:5", drop._timerText.text);
        Assert.Equal(10, ES2.Load<double>("Save.txt?tag=Dia"));
        // Under its lock cover the button can't be pressed again.
        Run("click GameManager.ClickMainBtn 6");
        Assert.Contains("no button", Program.Run("click WarriorUpgrade_SpeedMakeStar.CheckPrice"));
    }
}

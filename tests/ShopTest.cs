using System;
using System.Linq;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTest : GameTest
{
    AdManager Ad => Find<AdManager>();
    GameManager Gm => Find<GameManager>();
    PopUpManager Pop => Find<PopUpManager>();
    ShopManager Shop => Find<ShopManager>();

    bool Fail(int n) => Pop._failPopUp.gameObject.activeSelf && Pop._failKind[n].activeSelf;
    static int Lines(string s) => StandIn.Lines.Count(l => l.Contains(s));
    /// <summary>
    /// Checks whether the save file holds the given tag, to see what the game kept or dropped.
    /// </summary>
    static bool Saved(string tag) => ES2.Exists("Save.txt?tag=" + tag);

    /// <summary>Quits, sets the saved end time back by the given seconds, and starts again.</summary>
    void RestartAway(double seconds)
    {
        Engine.Quit();
        // The end time is written after Quit, because quitting saves and would replace it.
        ES2.Save(DateTime.Now.AddSeconds(-seconds).ToString(), "Save.txt?tag=ET");
        Start();
    }

    /// <summary>A courier flies in (as the ad timer sends it) and is tapped, with the rolls seeded first.</summary>
    void Courier(int n, int seed = 0)
    {
        Ad._stork[n].SetActive(false);
        // Switching off and back on brings the courier in fresh even if it was already showing.
        // With seed 0 the rolls are left unseeded.
        Ad._stork[n].SetActive(true);
        if (seed > 0) UnityEngine.Random.InitState(seed);
        Run("click StorkMove#" + n + ".ClickBtn");
    }

    /// <summary>
    /// Inactive children are counted too, so hidden bags still count.
    /// </summary>
    int Bags() => Gm._tapForder.Sum(f => f.GetComponentsInChildren<MouseEventGobline>(true).Length);

    [Fact]
    public void CourierComesEveryMinutePaysItsRewardAndOffersTheShop()
    {
        // The counter starts at 59, so the next courier that is not the goblin is the 60th. The
        // loop waits at most six minutes, taps away any goblin courier, and requires some courier
        // each minute.
        Ad._storkCount = 59;
        for (int i = 0; i < 6 && !Ad._stork[0].activeSelf; i++)
        {
            Run("wait 61");
            Assert.True(Ad._stork[0].activeSelf || Ad._stork[1].activeSelf);
            if (Ad._stork[1].activeSelf) Run("click StorkMove#1.ClickBtn");
        }
        Run("click StorkMove.ClickBtn"); // the 60th courier brings the starter offer
        Assert.True(Pop._starterPopUp.gameObject.activeSelf);
        Assert.False(Ad._stork[0].activeSelf);
        // Tapping the 60th courier opens the starter offer, hides it, and saves the counter as 0.
        Assert.Equal(0, ES2.Load<int>("Save.txt?tag=StC"));

        Courier(0, 1); // diamond reward
        Assert.Equal("X 1", Pop._rewardText[0].text);
        Run("click AdManager.RewardPopUp");
        // The reward popup pays once; a second click must find its button gone, and the diamond
        // count stays 1.
        Assert.Contains("no button", Program.Run("click AdManager.RewardPopUp"));
        Assert.Equal(1, Gm._diamond);
        Courier(0, 3); // coin reward
        double coin = Gm._coin, reward = Ad._curReward;
        // Called directly because the coin amount is read first, then the coins must rise by
        // exactly that reward.
        Ad.RewardPopUp();
        Assert.Equal(coin + reward, Gm._coin);
    }

    [Fact]
    public void RewardedAdPaysThroughUnityAdsAdColonyAndMintegral()
    {
        var mintegral = Find<MintigralManager>().gameObject; // switched off and on, it still pays once
        mintegral.SetActive(false);
        mintegral.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            // Each of the three passes pays 10 diamonds. The first uses Unity Ads at the default
            // share, the second uses AdColony once _unityRate is 0, and the third calls Mintegral
            // directly.
            Courier(0, 4); // the courier's ad offer: 10 diamonds
            Assert.Equal("X 10", Pop._rewardText[1].text);
            if (i < 2) Run("click AdManager.TreasureClickYes true");
            else Find<MintigralManager>().ShowRewardedAd();
            Ad._unityRate = 0; // then AdColony
        }
        Assert.Equal(30, Gm._diamond);
        Assert.Equal(1, Lines("UnityAds: Show"));
        Assert.Equal(1, Lines("AdColony: ShowAd"));
        Assert.Equal(1, Lines("Mobvista: showRewardedVideo"));
        // AdVC counts watched ads: three here, one for each network.
        Assert.Equal(3, ES2.Load<int>("Save.txt?tag=AdVC"));
    }

    [Fact]
    public void AdWithoutInternetOrUnfinishedPaysNothing()
    {
        Courier(0, 4);
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        Run("click AdManager.TreasureClickYes true");
        Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
        // Offline, the yes click fails with kind 1. A skipped ad then fails with kind 0, and both
        // pay nothing.
        Assert.True(Fail(1));
        Advertisement.TestResult = ShowResult.Skipped;
        Run("click AdManager.TreasureClickYes true");
        Assert.True(Fail(0));
        Assert.Equal(0, Gm._diamond);
        // The offer stays in the AdDiamond state after a failure so it can be tried again;
        // declining with false clears it to Null.
        Assert.Equal(AdManager.RewardState.AdDiamond, Ad._curState);
        Run("click AdManager.TreasureClickYes false");
        Assert.Equal(AdManager.RewardState.Null, Ad._curState);
    }

    [Fact]
    public void AdBuffsWorkExtendEndAndSurviveRestart()
    {
        var gen = Find<Generator>();
        var player = Find<PlayerState>();
        double coin = gen._monsterCoin;
        float move = player._moveSpeedTotal;
        foreach (var buff in Ad._ad_MakeDouble) buff.StartTimerCountCoroutine(1800);  // as the ads' rewards start them
        // 1800 seconds shows as 30:00 on the first buff's timer.
        Assert.Contains("AdBuff0/Icon/_timerCountText: 30:00", Run("show"));
        Assert.Equal(100, Gm._rewardSpeed);
        Assert.True(gen._monsterCoin > coin);
        Assert.Equal(move + 100, player._moveSpeedTotal);
        Ad._ad_MakeDouble[0].MailUpgrade(10);
        // The mail upgrade must take the remaining time past 2390 seconds, well beyond the 1800
        // started.
        Assert.True(Ad._buffOnOff[0]._remainTime > 2390);

        Run("pause");
        Run("resume");
        // Two seconds left and a three-second wait end the speed buff, which must also remove its
        // saved tag and the player's reward speed.
        Ad._buffOnOff[2]._remainTime = 2; // the speed buff ends, and its saved time goes
        Run("wait 3");
        Assert.False(Ad._buffOnOff[2].gameObject.activeSelf);
        Assert.Equal(0, player._rewardSpeed);
        Assert.False(Saved("AdBuff2"));
        Assert.Empty(Engine.Exceptions);

        RestartAway(100);
        // After 100 seconds away, the first buff's remaining time has run down by that much: about
        // 2400 - 100, within the range allowed. The ended speed buff stays off.
        Assert.InRange(Ad._buffOnOff[0]._remainTime, 2280, 2300);
        Assert.Equal(100, Gm._rewardSpeed);
        Assert.False(Ad._buffOnOff[2].gameObject.activeSelf);
    }

    [Fact]
    public void GoblinCourierOpensTheShopAndSellsBags()
    {
        // Outside the goblin's popup its buy buttons are not on screen.
        Assert.Contains("no button", Program.Run("click GoblineShop#2.ClickBuyItemDia"));  // only in the goblin's popup
        Courier(1); // a new player is offered the first set pack
        Assert.True(Pop._goblinePopUp.gameObject.activeSelf && Pop._goblineSet[1].activeSelf);
        foreach (var e in Find<ParentComponent>()._equips.Take(3)) e._maxMakeTearLevel = 33;
        Gm._diamond = 1000;
        Gm._totalCoin = 1000;
        Gm._coin = 0;
        // With level-33 equipment, 1000 diamonds and coins seen but none in hand, seed 1 makes the
        // goblin offer set 0.
        Courier(1, 1);
        Assert.True(Pop._goblineSet[0].activeSelf);
        int bags = Bags();
        Run("click GoblineShop#2.ClickBuyItemDia");
        Assert.True(Gm._diamond < 1000);
        Assert.Equal(bags + 1, Bags());
        // With 0 coins the coin item shows caution 0. With 0 diamonds the diamond item shows
        // caution 1, and neither adds a bag.
        Run("click GoblineShop#4.ClickBuyItemCoin");
        Assert.True(Pop._goblineCautionText[0].activeSelf);
        Gm._diamond = 0;
        Run("click GoblineShop#3.ClickBuyItemDia");
        Assert.True(Pop._goblineCautionText[1].activeSelf);
        Assert.Equal(bags + 1, Bags());
    }

    [Fact]
    public void ShopTurnsDiamondsIntoCoinsAndSellsAndRenewsX3Buffs()
    {
        // Matching the exact type skips subclasses such as ShopBuff, which are ShopItems too.
        var item = Shop.GetComponentsInChildren<ShopItem>().First(i => i.GetType() == typeof(ShopItem));
        Find<Generator>()._chapterMaxStage[0] = 10;
        Gm._diamond = 10;
        Assert.Contains("no button", Program.Run("click ShopItem.CheckPrice"));  // only in the shop
        Run("click GameManager.ClickMainBtn 4"); // opening the shop computes the amounts
        double coin = Gm._coin, amount = double.Parse(item._monCoinText.text);
        // With stage 10 the amount is round(30 * 1.048^9): 1.048^9 ≈ 1.5249, times 30 is ≈ 45.75,
        // rounded to 46.
        Assert.Equal(Math.Round(30 * Math.Pow(1.048, 9)), amount);
        Run("click ShopItem.CheckPrice");
        Assert.Equal(coin + amount, Gm._coin);
        // The trade spends all 10 diamonds and saves 0, so the second try lacks diamonds and shows
        // caution 1.
        Assert.Equal(0, ES2.Load<double>("Save.txt?tag=Dia"));
        Run("click ShopItem.CheckPrice");
        Assert.True(Pop._cautionText[1].activeSelf);

        var sb = Shop.GetComponentsInChildren<ShopBuff>()[0];
        var icon = Ad._shop_MakeDouble[0]._buffIcon;
        Gm._diamond = 150;
        Run("click ShopBuff.CheckPrice");
        // Buying spends 150 diamonds, starts the x3 buff with its icon, swaps the buy button for
        // the lock, and sets reward speed to 200.
        Assert.True(icon.gameObject.activeSelf && sb._lockBtn.activeSelf && !sb._buyBtn.activeSelf);
        Assert.Equal(200, Gm._rewardSpeed);
        icon._remainTime = 100; // under 3 minutes: the discounted renewal is offered
        Run("wait 2");
        Assert.True(sb._disCountBtn.activeSelf && Pop._buffPopUp[0].gameObject.activeSelf);
        // The discounted renewal, the fourth ShopBuff target, spends the last 150 diamonds and
        // adds to the time. ShopBuff#1 then cannot be bought with none left.
        Run("click ShopBuff#3.CheckPrice");
        Assert.Equal(0, Gm._diamond);
        Assert.True(icon._remainTime > 1800 && sb._lockBtn.activeSelf && !sb._disCountBtn.activeSelf);
        Run("click ShopBuff#1.CheckPrice");
        Assert.False(Ad._shop_MakeDouble[1]._buffIcon.gameObject.activeSelf);
    }

    [Fact]
    public void PurchasesAnsweredUnpaidOrRefusedGrantNothing()
    {
        // The grant methods must not be reachable by clicks; only the store's and server's answers
        // call them.
        Run("wait 1"); // the start's news request closes its loading popup
        // The grants are the store's and the server's answers, no button.
        foreach (var grant in new[] { "ReceiptSucceeded gem_200_tier2", "GetSpecial vip30_tier25", "GetDiamond 200", "PayCheck" })
            Assert.Contains("no button", Program.Run("click ShopManager." + grant));
        Run("click GameManager.ClickMainBtn 4");
        // These are the product indexes offered on screen. Each unpaid answer fails with kind 2,
        // closes the loading popup and logs one unpaid line, and the fail popup is closed before
        // the next one.
        int[] shown = { 0, 1, 2, 3, 4, 5, 6, 7, 11, 13 };
        foreach (int n in shown)
        {
            Run("click ShopManager.ClickBuyBtn " + n);
            Assert.True(Fail(2));
            Assert.False(Pop._loadingPopUp.activeSelf);
            Pop._failPopUp.gameObject.SetActive(false);
        }
        Assert.Equal(shown.Length, Lines("unpaid"));
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        Run("click ShopManager.ClickBuyBtn 1");
        Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
        Assert.True(Fail(1));
        // Offline, the purchase fails with kind 1 before any InitiatePurchase, so the count stays
        // at one per shown product.
        Assert.Equal(shown.Length, Lines("InitiatePurchase"));
        StoreStandIn.TestPaid = true;
        Run("click ShopManager.ClickBuyBtn 1");
        Run("wait 0.2");
        // A paid purchase is sent once for receipt verification, and the refused answer fails with
        // kind 2, grants no diamonds and saves no Pay tag.
        Assert.Equal(1, Lines("ReceiptVerification gem_200_tier2"));
        Assert.True(Fail(2));
        Assert.Equal(0, Gm._diamond);
        Assert.False(Saved("Pay"));
    }

    [Fact]
    public void PackGrantsServedByMailPayAndStay()
    {
        Shop.GetDiamond(200, true);
        Shop.GetSpecial("tier10_pack_tier7");
        Shop.GetSpecial("starterpack_tier8");
        Shop.GetSpecial("masterpack_tier15");
        double power = Find<PlayerState>()._totalDamage;
        Run("wait 1");
        // After the grants settle, 1200 diamonds are in hand, and each of the first three tap
        // folders holds a level-10 bag.
        Assert.Equal(1200, Gm._diamond);
        Assert.Equal(3, Gm._tapForder.Take(3).Count(f => f.GetComponentsInChildren<MouseEventGobline>(true).Any(g => g._tearLevel == 10)));
        Restart();
        // After a restart the pay flag, the first set purchase, starter speed 15 and the diamonds
        // must all still be there.
        Assert.True(Find<ClickBtnCount>()._pay && Ad._goblinSetBuy[0]);
        Assert.Equal(15, Find<PlayerState>()._starterSpeed);
        Assert.Equal(1200, Gm._diamond);
        Assert.Equal(power, Find<PlayerState>()._totalDamage); // the master pack's level 1200 at once
    }

    [Fact]
    public void StarterOfferVipAndWarriorPackCountDown()
    {
        RestartAway(3600);
        Assert.InRange(Shop._starterRemainTime, 259200f - 3610, 259200f - 3600); // 72 h less the hour away
        Shop.SetVip(true, 30);
        Assert.Equal("30d", Shop._vipTimerText[0].text);
        Courier(0, 1);
        // With VIP on, the seed-1 courier pays 2 diamonds, where the same roll pays 1 without VIP.
        Assert.Equal(2, Ad._curReward); // VIP doubles the courier's diamonds
        Shop.GetSpecial("limited_warrior_pack_tier15");
        Assert.True(Gm._warriorPack);
        Assert.Equal("30d", Shop._warriorBuffTimerText.text);
        // Both timers are set to 60 seconds, so a 61-second wait must end VIP and the warrior
        // pack.
        Shop._storkRemainTime = 60;
        Shop._warriorBuffRemainTime = 60;
        Run("wait 61");
        Assert.False(Gm._vip);
        Assert.False(Gm._warriorPack);
    }

    [Fact]
    public void OfflineRewardForTimeAwayIsPaidOnceOrDoubledByAd()
    {
        // Thirty seconds away opens no offline reward.
        RestartAway(30); // a minute or less gives nothing
        Run("wait 1.5");
        Assert.False(Pop._offLineRewardPopUp.gameObject.activeSelf);
        for (int ad = 1; ad <= 2; ad++)
        {
            RestartAway(600);
            Run("wait 1.5");  // the start's news chain ends in the offline reward
            Assert.True(Pop._offLineRewardPopUp.gameObject.activeSelf);
            // The text is read from its third character on. The second pass claims through the ad,
            // so the coins must rise by twice the amount.
            double amount = double.Parse(Pop._offLineRewardText.text.Substring(2)), coin = Gm._coin;
            Assert.True(amount >= 135);
            Run(ad == 1 ? "click WarriorUpgrade_OffAddCoin.ClickGet false" : "click AdManager.OffLineClickYes");
            Assert.Equal(coin + ad * amount, Gm._coin);
            // After a claim the button is gone, so the reward cannot be taken twice.
            Assert.Contains("no button", Program.Run("click WarriorUpgrade_OffAddCoin.ClickGet false"));
        }
    }

    [Fact]
    public void OfferwallConnectsFirstThenShowsWithoutEarning()
    {
        TapjoyManager._offerwallPlacement = null; // a plain static the engine reset leaves
        var tapjoy = Find<TapjoyManager>().gameObject; // switched off and on, it still asks once
        tapjoy.SetActive(false);
        tapjoy.SetActive(true);
        Run("click GameManager.ClickMainBtn 4");
        Run("click TapjoyManager.OfferWall");
        // The first click only connects and requests content, failing with kind 4; the toggle
        // before it must not add a second connect or request. The second click shows the wall with
        // no popup left open.
        Assert.True(Fail(4));
        Assert.Equal((1, 1), (Lines("Tapjoy: Connect"), Lines("Tapjoy: RequestContent")));
        Pop._failPopUp.gameObject.SetActive(false);
        Run("click TapjoyManager.OfferWall");
        Assert.Equal(1, Lines("Tapjoy: ShowContent"));
        Assert.False(Pop._loadingPopUp.activeSelf || Pop._failPopUp.gameObject.activeSelf);
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        Run("click TapjoyManager.OfferWall");
        Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
        Assert.True(Fail(1));
    }

    [Fact]
    public void InterstitialsShowByRateButNotToPayers()
    {
        Find<Generator>()._chapterMaxStage[0] = 50; // a 50 % rate
        UnityEngine.Random.InitState(1); // rolls 24, 11
        Run("click ClickBtnCount.ConutAdNum");
        UnityEngine.Random.InitState(3); // rolls 29, 69
        Run("click ClickBtnCount.ConutAdNum");
        Assert.Equal(1, Lines("AdMob: Show"));
        // After PayCheck and a restart, the same seed-1 roll shows no interstitial.
        Shop.PayCheck();
        Restart();
        Find<Generator>()._chapterMaxStage[0] = 50;
        UnityEngine.Random.InitState(1);
        Run("click ClickBtnCount.ConutAdNum");
        Assert.Equal(0, Lines("AdMob: Show"));
    }

    [Fact]
    public void FirstVisitPaysTenDiamondsOncePerSlot()
    {
        Run("click OptionManager.SetOption");
        Run("click ClickPannel.OptionClickPanelBtn 1");  // the community page: each link pays on its first visit
        Run("click OptionManager.CheckFirstVisit 0");
        Run("click OptionManager.CheckFirstVisit 0");
        // A second visit to slot 0 pays nothing more, and its reward mark is hidden.
        Assert.Equal(10, Gm._diamond);
        Assert.False(Find<OptionManager>()._visitReward[0].activeSelf);
        Restart();
        Run("click OptionManager.SetOption");
        Run("click ClickPannel.OptionClickPanelBtn 1");
        Run("click OptionManager.CheckFirstVisit 0");
        Run("click OptionManager.CheckFirstVisit 1");
        // After a restart slot 0 still counts as visited, so only slot 1 pays, bringing the total
        // to 20.
        Assert.Equal(20, Gm._diamond);
    }
}

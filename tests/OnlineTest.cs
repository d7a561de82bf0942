using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames.BasicApi;
using PlayNANOO;
using UnityEngine;
using Xunit;

/// <summary>Ranking, mailbox, coupons, cloud save, achievements and news, against the server stand-in.</summary>
public class OnlineTest : GameTest
{
    NaNooManager Nanoo => Find<NaNooManager>();
    /// <summary>
    /// Reads the private ranking board id by reflection, so the test can seed and query the same
    /// board the game writes to.
    /// </summary>
    string Board => (string)typeof(NaNooManager).GetField("_ranking_uid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Nanoo);
    GameManager Gm => Find<GameManager>();
    PopUpManager PopUp => Find<PopUpManager>();
    string Uuid => Nanoo._uuidText.text;
    /// <summary>
    /// True only when the fail popup is open with fail kind n shown, so a different failure does
    /// not pass for the expected one.
    /// </summary>
    bool Fail(int n) => PopUp._failPopUp.gameObject.activeSelf && PopUp._failKind[n].activeSelf;
    bool Said(string what) => StandIn.Lines.Any(l => l.Contains(what));
    Mail[] Rows() => Nanoo._mailTr.GetComponentsInChildren<Mail>();

    static void Claim(Mail row)
    {
        // Rows are addressed as Mail#n, where n is the row's index among the command targets of
        // type Mail; the wait lets the server's reply arrive and the reward apply.
        int n = Program.Targets(typeof(Mail)).IndexOf(row);
        Run($"click Mail#{n}.ClickGetBtn");
        Run("wait 0.1");
    }

    void OpenMailbox()
    {
        // The click passes true to PostboxItem, which opens the mailbox panel and loads its list
        // from the server.
        Run("click NaNooManager.PostboxItem true");
        Run("wait 0.1");
    }

    [Fact]
    public void StageSuccessRecordsTheScoreAndTheBoardShowsBestFirst()
    {
        // A rival with a far higher score goes in before the restart, so the board has two rows
        // and the player is expected to rank second.
        GameServer.RankingRecord(Board, "rival", "Rival", "US", 1e12,
            "{\"ID\":\"3\",\"Chap\":\"2\",\"Stage\":\"7\",\"Lv0\":\"5\",\"Lv1\":\"4\",\"Lv2\":\"3\",\"PetCount\":\"1\",\"Pet0\":\"2\"}");
        Restart();
        Run("wait 0.1");
        var gen = Find<Generator>();
        // These settings build the player's record: the score must equal 9 + 20^6 = 64,000,009,
        // from stage 9 of the first chapter and weapon level 6. The saved chapter is "1", the
        // index of the highest chapter that has stages, here chapter index 1 with 2 stages.
        gen._chapterMaxStage[0] = 9;
        gen._chapterMaxStage[1] = 2;
        Find<ParentComponent>()._equips[0]._maxMakeTearLevel = 6;
        Find<StageManager>().StageSuccess();
        Run("wait 0.1");
        var mine = GameServer.RankingMy(Board, Uuid, "");
        Assert.Equal(9 + Math.Pow(20, 6), (double)mine["score"]);
        Assert.Contains("\"Chap\":\"1\"", (string)mine["player_data"]);
        Assert.Contains("\"Lv0\":\"6\"", (string)mine["player_data"]);

        Run("click NaNooManager.ViewRanking");
        Run("wait 0.1");
        var ranking = Find<RankingManager>();
        Assert.True(Gm._panel[8].activeSelf);
        RankInfo first = ranking._rankInfo[0], second = ranking._rankInfo[1];
        // Chapters show one higher than stored, so the rival's "2" reads "Chapter 3" and the
        // player's "1" reads "Chapter 2". The rival's ID 3 selects _idImage[3], and weapon level 5
        // selects _wpRect[4].
        Assert.Equal(("Rival", "Chapter 3", "7"), (first._nickNameText.text, first._chapText.text, first._stageCountText.text));
        Assert.Same(ranking._idImage[3].sprite, first._idImage.sprite);
        Assert.Equal(ranking._wpRect[4].anchoredPosition, first._wp.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(first._petImage[0].gameObject.activeSelf);
        Assert.Equal(("Chapter 2", "2"), (second._chapText.text, second._stageCountText.text));
        // The player's weapon level 6 maps to _wpRect[5], the same level-minus-one index as the
        // rival's.
        Assert.Equal(ranking._wpRect[5].anchoredPosition, second._wp.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("2", ranking._curRankText.text);
    }

    [Fact]
    public void RankUpShowsThePopUpAndASuspectPlayerRecordsZero()
    {
        GameServer.RankingRecord(Board, "rival", "Rival", "US", 100, "{}");
        Restart();
        Run("wait 0.1");
        // Chapter index 1 needs at least one stage for a record to be sent on each success.
        Find<Generator>()._chapterMaxStage[1] = 1;
        // The rank asked at one success is compared at the next (the reply arrives a frame later).
        Find<StageManager>().StageSuccess();
        Run("wait 0.1");
        Find<StageManager>().StageSuccess();
        Assert.True(PopUp._rankingPopUp.gameObject.activeSelf);
        // After the second success the rank-up popup shows the two ranks as "1" and "2", which
        // fits the player passing the rival's score of 100.
        Assert.Equal(("1", "2"), (PopUp._rankingText[0].text, PopUp._rankingText[1].text));

        // With 10,000 diamonds the player counts as a suspect: the record sent is 0, and from then
        // on viewing the ranking opens the crack popup without asking the server for the board.
        Gm._diamond = 10000;
        Find<StageManager>().StageSuccess();
        Assert.EndsWith($"RankingRecord {Board} 0 -> SUCCESS", StandIn.Lines.Last(l => l.Contains("RankingRecord")));
        // The log is cleared first, so Said below can see only requests made by this view.
        StandIn.Lines.Clear();
        Run("click NaNooManager.ViewRanking");
        Run("wait 0.1");
        Assert.True(PopUp._crackPopUp.gameObject.activeSelf);
        Assert.False(Said("Ranking " + Board));
    }

    [Fact]
    public void MailboxListsTheMailsAndEachClaimPaysOnce()
    {
        GameServer.PostboxSend(Uuid, "GOLD", 500, 7, "thanks");
        GameServer.PostboxSend(Uuid, "GEM", 30, 7, "null");
        GameServer.PostboxSend(Uuid, "WP", 4, 7, "null");
        GameServer.PostboxSend(Uuid, "GOLD_X3", 30, 1, "null");
        OpenMailbox();
        Assert.True(Gm._panel[7].activeSelf);
        var rows = Rows();
        // Each item code has its own label: GOLD gives coins, GEM gives gems, WP gives a weapon
        // bag at the sent level, and GOLD_X3 gives a buff whose count reads as minutes.
        Assert.Equal(new[] { "500 Coins", "30 Gems", "Weapon bag (4Lv)", "Gold x3 (30m)" }, rows.Select(r => r._countText.text));
        Assert.Equal("thanks", rows[0]._msgText.text);
        // A 7-day mail reads "7d" or, if a second has passed since sending, "6d 23h".
        Assert.Matches("^(7d |6d 23h)$", rows[0]._limitTimeText.text);
        double coin = Gm._coin, dia = Gm._diamond;

        // Each claim removes its row, so row 0 is always the next mail. Four claims empty the
        // list, and each reward must arrive exactly once.
        for (int i = 0; i < 4; i++) Claim(Rows()[0]);
        Assert.Equal(coin + 500, Gm._coin);
        Assert.Equal(dia + 30, Gm._diamond);
        Assert.Contains(Gm._tapForder[0].GetComponentsInChildren<MouseEventGobline>(), g => g._tearLevel == 4);
        Assert.True(Nanoo._shopBuff[1]._shopBuffIcon.gameObject.activeSelf);
        Assert.Empty(Rows());
        Assert.True(Nanoo._mailBlankText.activeSelf);
        // The server's list must be empty too, so every claim was also spent on the server.
        Assert.Empty((ArrayList)GameServer.PostboxList(Uuid)["item"]);
    }

    [Fact]
    public void ABuffMailAsksFirstAndAMailUsedElsewherePaysNothing()
    {
        GameServer.PostboxSend(Uuid, "GOLD_X3", 30, 7, "null");
        var used = (string)GameServer.PostboxSend(Uuid, "GOLD", 500, 7, "null")["uid"];
        OpenMailbox();
        // The mail is spent on the server after the list was loaded, so the row is still shown but
        // the claim must be refused with fail kind 4, paying nothing and leaving both rows.
        GameServer.PostboxUse(Uuid, used);
        double coin = Gm._coin;
        Claim(Rows()[1]);
        Assert.True(Fail(4));
        Assert.Equal(coin, Gm._coin);
        Assert.Equal(2, Rows().Length);

        Find<AdManager>()._ad_MakeDouble[1].StartTimerCountCoroutine(600);  // the ad's coin x2 buff
        OpenMailbox();
        Claim(Rows()[0]);
        // With a coin x2 buff already running, the x3 mail opens the buff mail popup to ask first.
        // The shop buff stays off, and the server still lists one mail.
        Assert.True(PopUp._buffMailPopUp.gameObject.activeSelf && PopUp._buffMailExplain[0].activeSelf);
        Assert.False(Nanoo._shopBuff[1]._shopBuffIcon.gameObject.activeSelf);
        Assert.Single((ArrayList)GameServer.PostboxList(Uuid)["item"]);
    }

    [Fact]
    public void CouponSendsItsMailAndAnUnknownCodeFails()
    {
        // Each coupon line is code, item code and count, and a matching code sends that mail to
        // the player's mailbox.
        File.WriteAllText(Path.Combine(GameServer.Folder, GameServer.CouponsFile), "WELCOME,GEM,30\n");
        Run("click OptionManager.SetOption");
        // The option page at index 1 holds the coupon field that the following type command fills.
        Run("click ClickPannel.OptionClickPanelBtn 1");
        Run("type WELCOME");
        Run("click NaNooManager.CouponCheck");
        Run("wait 0.1");
        Assert.True(PopUp._couponMailPopUp.gameObject.activeSelf);
        // A successful coupon clears the input field.
        Assert.Equal("", Nanoo._couponText.text);
        var mail = (Dictionary<string, object>)((ArrayList)GameServer.PostboxList(Uuid)["item"])[0];
        Assert.Equal(("GEM", 30), ((string)mail["item_code"], (int)mail["item_count"]));

        Run("type NOPE");
        Run("click NaNooManager.CouponCheck");
        Run("wait 0.1");
        Assert.True(Fail(3));
        // An unknown code fails with kind 3, and the mailbox still holds only the first coupon's
        // mail.
        Assert.Single((ArrayList)GameServer.PostboxList(Uuid)["item"]);
    }

    [Fact]
    public void WithoutInternetTheOnlineJobsShowFailPopUp1()
    {
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        try
        {
            Run("click OptionManager.SetOption");
            foreach (var job in new[] { "PopUpManager.LoadPopUp 0", "ClickPannel.OptionClickPanelBtn 1", "NaNooManager.CouponCheck",
                "NaNooManager.ViewRanking", "NaNooManager.PostboxItem true" })
            {
                // Fail kind 1 is hidden before each job so a popup left by the previous job cannot
                // satisfy its assertion. The option panel click only opens the page the coupon
                // check needs, so it alone is exempt.
                PopUp._failKind[1].SetActive(false);
                Run("click " + job);
                Run("wait 0.1");
                Assert.True(Fail(1) || job.Contains("OptionClickPanelBtn"), job);
            }
        }
        finally { Environment.SetEnvironmentVariable("GAME_OFFLINE", null); }
    }

    [Fact]
    public void CloudSaveThenLoadOnAFreshInstallBringsTheGameBack()
    {
        string server = Data + "-server", fresh = Data + "-fresh";
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
        try
        {
            Gm._coin = 10;
            Run("click GameManager.ClickMainBtn 1");
            Run("click WarriorUpgrade_MakeTime.CheckPrice"); // a level the cloud keeps
            Run("click GameManager.ClickBackBtn");
            Restart();
            // Signed out (the launch sign-in was refused): nothing is saved under the platform id.
            typeof(UnityEngine.SocialPlatforms.Impl.LocalUser).GetProperty("authenticated").SetValue(Social.localUser, false);
            Run("click OptionManager.SetOption");
            Run("click PopUpManager.LoadPopUp 0");
            Run("click NaNooManager.StorageSave");
            Run("wait 0.1");
            Assert.True(Fail(5));
            Assert.False(GameServer.StorageLoad(Social.localUser.id)["status"].Equals(ResultType.SUCCESS));

            Restart();
            Gm._coin = 1234;
            Run("click GameManager.ClickMakeBtn");
            // Six seconds of making leaves items in the first slot; their count is checked after
            // the cloud load.
            Run("wait 6");
            string uuid = Uuid;
            int items = Gm._curPutNum[0];
            var scene = Gm.transform.root.gameObject; // switched off and on, every handler stays single
            scene.SetActive(false);
            scene.SetActive(true);
            Run("click OptionManager.SetOption");
            Run("click PopUpManager.LoadPopUp 0");
            Run("click NaNooManager.StorageSave");
            Run("wait 0.1");
            Assert.True(PopUp._saveLoadExplain[2].activeSelf);

            Engine.Quit();
            // Pointing GAME_DATA at an empty folder makes a fresh install, which is expected to
            // start with a new player id.
            Environment.SetEnvironmentVariable("GAME_DATA", fresh);
            Start();
            Assert.NotEqual(uuid, Uuid);
            Run("click OptionManager.SetOption");
            Run("click PopUpManager.LoadPopUp 0");
            Run("click NaNooManager.StorageLoad");
            Run("wait 0.1");
            Assert.True(PopUp._saveLoadExplain[1].activeSelf);
            // The load shows its message first; only after a restart must the old id, coins and
            // item count all be back.
            Restart();
            Assert.Equal((uuid, 1234.0, items), (Uuid, Gm._coin, Gm._curPutNum[0]));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            // The engine is reset before deleting, so nothing still writes into the folders. The
            // base Dispose deletes only Data.
            Engine.Reset();
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            foreach (var d in new[] { server, fresh }) try { Directory.Delete(d, true); } catch (IOException) { }
        }
    }

    [Fact]
    public void RecordsLevelsAdsAndMaxBossesReportToPlayGames()
    {
        // The seed fixes the rolls in the 15-second run that follows, and the expected achievement
        // depends on it.
        UnityEngine.Random.InitState(3);
        var gen = Find<Generator>();
        gen._bossHpRate = 1;
        gen._curMonKillCount = 10;
        Run("wait 15");
        Assert.Equal(100, PlayGamesRecord.Achievements["YOUR_ACHIEVEMENT_ID_1"]);

        GameServer.PostboxSend(Uuid, "Ach_W", 5, 7, "null");
        GameServer.PostboxSend(Uuid, "Ach_S", 7, 7, "null");
        OpenMailbox();
        // Each claim removes row 0, so two claims take both mails. The weapon mail reports 5 and
        // completes the weapon 5 achievement; the shield mail reports 7 but unlocks no shield
        // achievement.
        Claim(Rows()[0]);
        Claim(Rows()[0]);
        Assert.Equal(5, PlayGamesRecord.Scores["YOUR_LEADERBOARD_ID_WEAPON"]);
        Assert.Equal(100, PlayGamesRecord.Achievements["YOUR_ACHIEVEMENT_ID_WEAPON_5"]);
        Assert.Equal(7, PlayGamesRecord.Scores["YOUR_LEADERBOARD_ID_SHIELD"]);
        Assert.DoesNotContain(PlayGamesRecord.Achievements.Keys, k => k.Contains("SHIELD"));

        Gm._coin = 1000;
        Run("click GameManager.ClickMainBtn 1");
        Run("click WarriorUpgrade_Level.CheckPrice");
        // A level bought with the upgrade's CheckPrice reports 1 to this board.
        Assert.Equal(1, PlayGamesRecord.Scores["LEADERBOARD_ID_PLACEHOLDER"]);
        Find<AdManager>()._stork[0].SetActive(true);
        UnityEngine.Random.InitState(4);  // the courier offers an ad
        Run("click StorkMove.ClickBtn");
        Run("click AdManager.TreasureClickYes true");
        Run("wait 1");
        Assert.Equal(1, PlayGamesRecord.Scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void StartEndsInTheOfflineRewardAndTheNewsAndTheIdCopyOpen()
    {
        Run("wait 0.1");
        // Start sends an Init with the player id, and a first start does not open the news.
        Assert.True(Said("NANOOGames: Init " + Uuid));
        Assert.False(PopUp._newsPopUp.gameObject.activeSelf);
        Engine.Quit();
        // The end time and the STRT value are written after Quit, because quitting saves and would
        // overwrite them. A restart two hours later is then expected to open the offline reward
        // and turn VIP on.
        ES2.Save(DateTime.Now.AddHours(-2).ToString(), "Save.txt?tag=ET");
        ES2.Save(3 * 86400f, "Save.txt?tag=STRT");
        Start();
        Run("wait 2");
        Assert.True(PopUp._offLineRewardPopUp.gameObject.activeSelf);
        Assert.True(Gm._vip);

        Run("click OptionManager.SetOption");
        Run("click NaNooManager.CopyId");
        // Copying the id puts exactly the player id on the clipboard.
        Assert.Equal(Uuid, UniClipboard.Text);
        Assert.True(PopUp._copyIdPopUpAni.gameObject.activeSelf);
        Run("click ClickPannel.OptionClickPanelBtn 1");
        Run("click NaNooManager.ForumThread true");
        Run("wait 0.1");
        Assert.True(PopUp._newsPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void AnOpenNoticeShowsThePromotionAndTheNewsBeforeTheOfflineRewardAndSetsTheAdShare()
    {
        Engine.Quit();
        ES2.Save(DateTime.Now.AddHours(-2).ToString(), "Save.txt?tag=ET");
        string image = "file://" + Path.Combine(GameServer.Folder, "a.png");
        File.WriteAllText(Path.Combine(GameServer.Folder, "a.png"), "");
        // The notice file gives the promotion image, a banner with its own link, and unityads=0.
        // The threads file has four titles with their links.
        File.WriteAllText(Path.Combine(GameServer.Folder, GameServer.NoticeFile), $"block=0\npromotion={image}\nbanner={image},http://f/e\nunityads=0\n");
        File.WriteAllText(Path.Combine(GameServer.Folder, GameServer.ThreadsFile), "News,http://f/1\nEvent, gems,http://f/2\nFix,http://f/3\nOld,http://f/4\n");
        Start();
        Run("wait 2");
        // While a promotion is set, the news waits until it is closed, and the offline reward
        // waits until the news closes.
        Assert.False(PopUp._newsPopUp.gameObject.activeSelf);
        Run("click NaNooManager.ClickCrossPromotion");  // the cross promotion's image
        Run("wait 2");
        Assert.True(PopUp._newsPopUp.gameObject.activeSelf && !PopUp._crossProPopUp.gameObject.activeSelf);
        // Only the first three threads are shown. The title "Event, gems" keeps its comma, so only
        // the last comma on each line splits off the link.
        Assert.Equal(new[] { "News", "Event, gems", "Fix" }, Nanoo._newsTitleText.Select(t => t.text));
        Assert.False(PopUp._offLineRewardPopUp.gameObject.activeSelf);
        // unityads=0 in the notice sets the Unity share of rewarded ads to 0.
        Assert.Equal(0, Find<AdManager>()._unityRate);
        Run("click NaNooManager.OpenForumView 1");  // the second title
        Assert.True(Said("PlayNANOO: OpenForumView http://f/2"));
        // Index 3 comes after the three titles and opens the banner's link.
        Run("click NaNooManager.OpenForumView 3");  // the banner
        Assert.True(Said("PlayNANOO: OpenForumView http://f/e"));
        Run("click WarriorUpgrade_OffAddCoin.NewsPopUpEnd");  // the news popup's close button
        Run("wait 2");
        Assert.True(PopUp._offLineRewardPopUp.gameObject.activeSelf && !PopUp._newsPopUp.gameObject.activeSelf);
    }
}

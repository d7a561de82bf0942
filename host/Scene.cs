// The game's one scene, built in code: Unity's part that no stand-in plays (the scene and prefab
// files are not in the project). Art is a blank placeholder sprite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every object, component and reference of the game's scene in code and binds its buttons.
/// Build is its only public method; the static _blank and _prefabs it sets first are read by every
/// helper below, so no helper may run before it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The Lengths table uses the same constants as the loops that fill per-tier, per-warrior and
    /// per-chapter arrays.
    /// </summary>
    public const int Tiers = 50, Warriors = 7, Chapters = 8;
    /// <summary>
    /// Program filters on this root name to keep templates out of the buttons and components it
    /// lists.
    /// </summary>
    public const string PrefabsName = "Prefabs";

    /// <summary>
    /// One 1x1 sprite shared by the renderers and images built here.
    /// </summary>
    static Sprite _blank;
    /// <summary>
    /// The inactive holder of every template; set by Build before anything calls Prefab.
    /// </summary>
    static Transform _prefabs;

    // Array lengths the code indexes by meaning (warriors, chapters, tiers, popup kinds, ...);
    // any other array gets DefaultLength.
    const int DefaultLength = 4;
    /// <summary>
    /// Keys are "Type.field"; LengthOf also tries each base class, so a key on a base type holds
    /// for its subclasses. These lengths apply only to arrays AutoWire creates, that is arrays
    /// Build left null or empty.
    /// </summary>
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        ["PlayerState._playerAnimator"] = Warriors, ["PlayerState._normalBody"] = Warriors,
        ["PlayerState._crazyBody"] = Warriors, ["PlayerState._warriorBox"] = Warriors,
        ["PlayerState._warriorBuy"] = Warriors, ["PlayerState._warriorUpgradeBox"] = Warriors,
        ["PlayerState._priceBox"] = 3, ["SoundManager._shouting"] = Warriors,
        ["EquipWeapon._objectSprite"] = Warriors, ["RankingManager._idImage"] = Warriors,
        ["StageManager._unlockWarriorLv"] = Chapters,
        ["StageManager._unlockWpLv"] = Chapters, ["StageManager._unlockWpImage"] = Chapters,
        ["StageManager._unlockSdImage"] = Chapters, ["StageManager._unlockHmImage"] = Chapters,
        ["StageManager._chapterImage"] = Chapters, ["StageManager._chapMark"] = Chapters,
        ["StageManager._bgFront"] = 2, ["StageManager._fires"] = 2,
        ["RankingManager._chapLang"] = Chapters, ["RankingManager._rankInfo"] = 50,
        ["RankInfo._petImage"] = 5, ["EquipPet._petGroundPos"] = 5, ["EquipPet._petSkyPos"] = 5,
        ["PopUpManager._cautionText"] = 9, ["PopUpManager._failKind"] = 6,
        ["PopUpManager._rewardKindNom"] = 8, ["PopUpManager._rewardKindAd"] = 8,
        ["PopUpManager._specialBox"] = 3, ["PopUpManager._buffPopUp"] = 3,
        ["PopUpManager._buffTimerText"] = 3, ["PopUpManager._goblineSet"] = 5,
        ["PopUpManager._goblineCautionText"] = 2, ["PopUpManager._stageLockBoxText"] = 4,
        ["PopUpManager._stageUnLockBoxImage"] = 3,
        ["PopUpManager._unLock"] = 2,
        ["OptionManager._languageBtnColor"] = 15, ["OptionManager._firstVisit"] = 4,
        ["OptionManager._visitReward"] = 4,
        ["ShopManager._priceText"] = 15, ["ShopManager._popUpPriceText"] = 15,
        ["ShopManager._currencyText"] = 15, ["ShopManager._vipTimerText"] = 2, ["ShopManager._packs"] = 3,
        ["AdManager._goblineNum1"] = 2, ["PopUpManager._rewardPopUp"] = 2, ["PopUpManager._vipBuff"] = 2,
        ["PopUpManager._offLineBtn"] = 2,
        ["NaNooManager._newsTitleText"] = 3, ["NaNooManager._buffMail"] = 6,
        ["NaNooManager._blockIcon"] = 2, ["SkillCheat._cheatBtns"] = 2, ["FxObjPool._fxAni"] = 5,
        ["WeaponBook._hideBox"] = Tiers, ["WeaponBook._reward"] = Tiers,
        ["WeaponBook._image"] = Tiers, ["WeaponBook._rewardState"] = Tiers,
        ["EquipWeapon._objectsName"] = Tiers, ["EquipPet._petImages"] = Tiers,
    };

    // Fields AutoWire leaves to the scene: set after it, or set on some objects only.
    static readonly HashSet<string> Explicit = new HashSet<string> { "PopUpManager._popUpTotal", "ClickPannel._gameManager", "WeaponBook._playFirst",
        "GoblineShop._priceBtn", "GoblineShop._buyCheck" };

    /// <summary>Builds the scene under an inactive root, wires it, then activates it as Unity loads a scene.</summary>
    public static GameObject Build()
    {
        // Made first: every builder below puts this sprite on what it creates.
        _blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        _prefabs = new GameObject(PrefabsName).transform;
        // Inactive, so its templates do not run their own behaviours, and everything under it
        // counts as a template for Program.
        _prefabs.gameObject.SetActive(false);

        var root = new GameObject("Game");
        // Unity calls Awake and OnEnable only once an object is active in the hierarchy, so all
        // references are in place before any game code runs.
        root.SetActive(false);
        var t = root.transform;
        // The shared hub on the root; its references are filled at the end of the inner Build and
        // read by Buttons.
        var pc = root.AddComponent<ParentComponent>();
        root.AddComponent<BigNumber>();
        var cpc = root.AddComponent<CheckPriceColor>();
        cpc._buyColor = Color.white;
        cpc._notBuyColor = new Color(0.5f, 0.5f, 0.5f);
        var equipChange = root.AddComponent<EquipChange>();
        // The equipment box gets a 0.3 s "Exit" state and an Image.
        equipChange._box = Ui(t, "EquipBox");
        Anim(equipChange._box).AddState("Exit", 0.3f);
        equipChange._box.AddComponent<Image>();

        // Order matters: the inner Build sets the explicit references, AutoWire fills only what is
        // still null or empty, and Buttons uses objects AutoWire made, such as the artifact price
        // button, the shop packs and the reward popups. Buttons before AutoWire would meet null
        // fields.
        Build(t, pc);

        AutoWire(root.transform);
        Buttons(t, pc);
        // The true argument takes inactive objects, and the whole tree is still inactive here.
        var popUp = root.GetComponentInChildren<PopUpManager>(true);
        // Every PopUpManager field whose name contains "PopUp" (case-sensitive) and is not in
        // Explicit gives its Animator, or each Animator of an Animator array; fields of other
        // types give none. It runs after AutoWire so the popup animators made there are included,
        // and Show lists open popups from this array.
        popUp._popUpTotal = typeof(PopUpManager).GetFields().Where(f => f.Name.Contains("PopUp") && !Explicit.Contains("PopUpManager." + f.Name))
            .SelectMany(f => f.GetValue(popUp) is Animator a ? new[] { a } : f.GetValue(popUp) as Animator[] ?? new Animator[0]).ToArray();
        // Everything under the root becomes active together here, except objects built inactive,
        // which stay hidden.
        root.SetActive(true);
        return root;
    }

    static void Build(Transform t, ParentComponent pc)
    {
        // Managers and boards are direct children of the root: they read it as transform.parent.
        Add<SaveLoadData>(t, "SaveLoadData");
        // The managers are kept in locals for the wiring below and in the hub at the end.
        var gm = Add<GameManager>(t, "GameManager");
        var gen = Add<Generator>(t, "Generator");
        Add<EquipObjectPool>(t, "EquipObjectPool");
        Add<CObjectPool>(t, "CObjectPool");
        Add<MonObjectPool>(t, "MonObjectPool");
        var player = Add<PlayerState>(t, "PlayerState");
        var popUp = Add<PopUpManager>(t, "PopUpManager");
        var shop = Add<ShopManager>(t, "ShopManager");
        // The special shop item shares the shop's object; the popup manager takes it as its
        // starter item further down.
        shop.gameObject.AddComponent<SpecialShopItem>();
        var ad = Add<AdManager>(t, "AdManager");
        ad.gameObject.AddComponent<AdColonyManager>();
        var admob = Add<ADMob>(t, "ADMob");
        admob.gameObject.AddComponent<ClickBtnCount>();
        Add<TapjoyManager>(t, "TapjoyManager");
        Add<MintigralManager>(t, "MintigralManager");
        var nanoo = Add<NaNooManager>(t, "NaNooManager");
        // These plugin types have namespaces, and AutoWire skips namespaced types, so their fields
        // stay as they are.
        nanoo.gameObject.AddComponent<PlayNANOO.Plugin>();
        nanoo.gameObject.AddComponent<PlayNANOO.EventHandler>();
        nanoo.gameObject.AddComponent<NANOOGames.Plugin>();
        var ranking = Add<RankingManager>(t, "RankingManager");
        var option = Add<OptionManager>(t, "OptionManager");
        var clickPannel = option.gameObject.AddComponent<ClickPannel>();
        var sound = Add<SoundManager>(t, "SoundManager");
        var stage = Add<StageManager>(t, "StageManager");
        var artifacts = Add<ArtifactManager>(t, "ArtifactManager");
        // The boss timer starts inactive.
        var bossTimer = Add<BossTimer>(t, "BossTimer", false);

        // The four boards (0 weapon, 1 shield, 2 helmet, 3 pet) and the star board, each with its state part.
        var boards = new EquipWeapon[4];
        var states = new PlayerWpState[4];
        // Index i names board i both in object names and in the artifacts' labels.
        string[] kinds = { "Weapon", "Shield", "Helmet", "Pet" };
        for (int i = 0; i < 4; i++)
        {
            var go = Obj(t, kinds[i] + "Board");
            // Board 3 is an EquipPet held in the EquipWeapon array, so pet and gear boards are
            // handled alike; its pets are set further down.
            boards[i] = i == 3 ? go.AddComponent<EquipPet>() : go.AddComponent<EquipWeapon>();
            // Each board object gets the state component of its own kind, stored as PlayerWpState.
            states[i] = i == 0 ? go.AddComponent<PlayerWpState>() : i == 1 ? go.AddComponent<PlayerSdState>()
                : i == 2 ? go.AddComponent<PlayerHmState>() : (PlayerWpState)go.AddComponent<PlayerPtState>();
            // State and board both carry the board index as _type.
            states[i]._type = i;
            var b = boards[i];
            b._type = i;
            // A board holds tiers up to 50, but making gives only tier 1, which is also the
            // default.
            b._maxTearLevel = Tiers;
            b._maxMakeTearLevel = 1;
            b._defaultTearLevel = 1;
            b._makeSaveRate = 0;
            b._objects = new GameObject[Tiers];
            b._objectsName = new Text[Tiers];
            // The names holder is inactive, so these texts stay out of Show's list of shown texts.
            var names = Obj(go.transform, "Names", false).transform;
            for (int n = 0; n < Tiers; n++)
            {
                // Index n holds tier n + 1: _objects[0] is the "Weapon1" template with tier 1.
                b._objects[n] = ItemPrefab(kinds[i], n + 1);
                b._objectsName[n] = Add<Text>(names, kinds[i] + (n + 1));
                b._objectsName[n].text = kinds[i] + " " + (n + 1);
            }
        }
        // The star board has one star template and two bonus star slots; it is kept apart from
        // pc._equips, which holds only the four boards.
        var star = Obj(t, "StarBoard").AddComponent<EquipStar>();
        star._type = 0;
        star._maxTearLevel = Tiers;
        star._defaultTearLevel = 1;
        star._objects = new[] { StarPrefab() };
        star._bonusStar = new int[2];
        pc._equips = boards;
        pc._equipStar = star;

        // Weapon books with their achievement parts.
        var books = new WeaponBook[4];
        for (int i = 0; i < 4; i++)
        {
            var go = Obj(t, kinds[i] + "Book");
            books[i] = go.AddComponent<WeaponBook>();
            // Each book object also gets the achievement component of its board's kind; the NaNoo
            // manager fetches them by GetComponent below, so kind and index must stay matched.
            if (i == 0) go.AddComponent<AchieveWeapon>();
            else if (i == 1) go.AddComponent<AchieveShield>();
            else if (i == 2) go.AddComponent<AchieveHelmet>();
            else go.AddComponent<AchievePet>();
            books[i]._equipWeapon = boards[i];
            // Save names per board: board 2 uses "BookC2" and "Book2_".
            books[i]._countSaveName = "BookC" + i;
            books[i]._saveName = "Book" + i + "_";
            books[i]._image = new Image[Tiers];
            books[i]._reward = new GameObject[Tiers];
            for (int n = 0; n < Tiers; n++)
            {
                books[i]._image[n] = Add<Image>(go.transform, "_image" + n);
                // The entry's Button is disabled and Pressable needs it enabled, so a book entry
                // cannot be clicked until game code enables it.
                books[i]._image[n].gameObject.AddComponent<Button>().enabled = false;
                // The reward mark of an entry shows from its first make until it is claimed.
                books[i]._reward[n] = Ui(books[i]._image[n].transform, "_reward", false);
                // The reward mark carries a "10" diamonds text.
                Add<Text>(books[i]._reward[n].transform, "Diamonds").text = "10";
            }
            books[i]._bookMark = Ui(go.transform, "_bookMark", false);
            books[i]._btnMark = Ui(go.transform, "_btnMark", false);
            // Board and book point to each other.
            boards[i]._weaponBook = books[i];
        }
        star._wBook = books;
        pc._weaponBook = books;
        option._weaponBook = books;
        // Visit slots whose 10-diamond reward is not claimed yet.
        option._firstVisit = new[] { true, true, true, true };
        nanoo._achieveWeapon = books[0].GetComponent<AchieveWeapon>();
        nanoo._achieveShield = books[1].GetComponent<AchieveShield>();
        nanoo._achieveHelmet = books[2].GetComponent<AchieveHelmet>();
        nanoo._achievePet = books[3].GetComponent<AchievePet>();

        // The warrior: seven bodies, each with its animator; the attack clip calls PlayerState.
        player._equipWeapon = boards;
        // Seven bodies, each with an animator and two body variants.
        player._playerAnimator = new Animator[Warriors];
        player._normalBody = new GameObject[Warriors];
        player._crazyBody = new GameObject[Warriors];
        for (int w = 0; w < Warriors; w++)
        {
            // All hidden: PlayerState.Load shows the saved warrior.
            var body = Obj(player.transform, "Warrior" + w, false);
            var a = Anim(body);
            // Clip events go to the player's object, so PlayerState receives them although the
            // animator sits on a body.
            a.eventReceiver = player.gameObject;
            a.AddState("Move", 0.6f);
            a.AddState("Attack", 0.6f, null, false, (0.3f, "Attack"), (0.3f, "AttackEffect"), (0.35f, "LightningAttackAnimationEvent"), (0.6f, "AttackEndEvent"));
            // The double attack fires Attack at 0.25 s and 0.5 s of its 0.8 s clip, so one clip
            // hits twice, and AttackEndEvent at its end; the plain attack hits once, at 0.3 s of
            // 0.6 s.
            a.AddState("DoubleAttack", 0.8f, null, false, (0.25f, "Attack"), (0.5f, "Attack"), (0.5f, "AttackEffect"), (0.55f, "LightningAttackAnimationEvent"), (0.8f, "AttackEndEvent"));
            player._playerAnimator[w] = a;
            player._normalBody[w] = Obj(body.transform, "Normal");
            // Normal shows and Crazy starts hidden.
            player._crazyBody[w] = Obj(body.transform, "Crazy", false);
            body.AddComponent<SpriteRenderer>().sprite = _blank;
        }
        player._moveSpeedRate = new float[2];
        player._attackSpeedRate = new float[2];
        // Level 0 of what the upgrades and artifacts set: CriRate, CriDmg, artifacts 02, 03, 17.
        player._criticalRate = new int[] { 50, 0 };
        player._criticalDamage = 50;
        player._crazyModeTime = 15;
        player._crazyModeDmgRate = 0;
        player._lightningRate = 50;
        player._attackCountNum = 1;
        // Only warrior 0 is owned at the start; Buttons puts the select button in price box 0 to
        // match.
        player._warriorBuy = new bool[Warriors];
        player._warriorBuy[0] = true;
        // The rage timer object starts inactive; the player keeps a reference to its object.
        var crazy = Add<CrazyMode>(player.transform, "CrazyModeTimer", false);
        player._crazyModeTimer = crazy.gameObject;
        player._playerScale = player.transform;

        for (int i = 0; i < 4; i++)
        {
            // Two warrior bonus slots and three artifact bonus slots per board state; the three
            // are the slots artifacts 04, 05 and 06 write.
            states[i]._warriorBonus = new double[2];
            states[i]._artifactBonus = new double[3];
        }

        // Upgrades (all read the root).
        var up = Obj(t, "Upgrades").transform;
        // The numbers are start level, max level, initial value and step: Level starts at 0 with
        // max 2000, initial 0 and step 1.
        var level = UpgradeI<WarriorUpgrade_Level>(up, "Level", 0, 2000, 0, 1);
        var lvFast = UpgradeI<WarriorUpgrade_LvFast>(up, "LvFast", 0, 2000, 0, 1);
        // Both level upgrades share all four states, and each state lists both.
        level._playerWp = lvFast._playerWp = states;
        foreach (var s in states) s._wUpgrade = new WarriorUpgrade_Level[] { level, lvFast };
        // Both save under "WLv"; LvFast sets save number 1 where Level keeps 0.
        lvFast._saveNum = 1;
        level._saveName = lvFast._saveName = "WLv";
        // The bonus buttons show once 25 levels have filled the bar.
        level._bonusBtn = Ui(level.transform, "_bonusBtn", false);
        lvFast._bonusBtn = Ui(lvFast.transform, "_bonusBtn", false);
        // Make time starts from 5, the game manager's default make time, with a negative step.
        var makeTime = UpgradeF<WarriorUpgrade_MakeTime>(up, "MakeTime", 0, 30, 5f, -0.1f);
        makeTime._makeTime = true;
        UpgradeI<WarriorUpgrade_MakeMax>(up, "MakeMax", 0, 9, 1, 1);
        // Initial 15 matches gm._maxPutNum; one pocket holding 10.
        var maxPut = UpgradeI<Upgrade_MaxPut>(up, "MaxPut", 0, 35, 15, 1);
        maxPut._pocketCount = 1;
        maxPut._pocketPutNum = 10;
        // Shown values are what each level sets: critical damage %, rates out of 1000 as %.
        UpgradeI<WarriorUpgrade_CriDmg>(up, "CriDmg", 0, 100, 50, 1);
        // Magic raises the helmet's lightning damage.
        UpgradeI<WarriorUpgrade_Magic>(up, "Magic", 0, 100, 0, 1)._playerWpState = states[2];
        UpgradeF<WarriorUpgrade_AttackSpeed>(up, "AttackSpeed", 0, 100, 0f, 2f);
        UpgradeF<WarriorUpgrade_MoveSpeed>(up, "MoveSpeed", 0, 100, 0f, 2f);
        UpgradeF<WarriorUpgrade_CriRate>(up, "CriRate", 0, 100, 5f, 0.1f);
        UpgradeF<WarriorUpgrade_DoubleMake>(up, "DoubleMake", 0, 50, 0f, 0.1f);
        UpgradeF<WarriorUpgrade_MakeStar>(up, "MakeStar", 0, 50, 2f, 0.1f);
        UpgradeI<WarriorUpgrade_MakeBonus>(up, "MakeBonus", 0, 30, 0, 1);
        UpgradeI<WarriorUpgrade_AddCoin>(up, "AddCoin", 0, 50, 0, 10);
        UpgradeI<WarriorUpgrade_OffAddCoin>(up, "OffAddCoin", 0, 50, 0, 10);
        // Game speed has 5 levels with step 15.
        UpgradeI<WarriorUpgrade_GameSpeed>(up, "GameSpeed", 0, 5, 0, 15);
        // The pet upgrade starts at level 1 and points at the pet board's state.
        UpgradeI<WarriorUpgrade_Pet>(up, "Pet", 1, 5, 0, 1)._playerWpState = states[3];
        // Level = the board's default tier, 1 at the start.
        for (int i = 0; i < 4; i++)
        {
            // All four save as "InitTear" and differ by save number, which is the board index.
            var init = UpgradeI<Upgrade_InitTearUp>(up, "InitTearUp" + i, 1, 10, 0, 1);
            init._saveName = "InitTear";
            init._saveNum = i;
            init._typeNum = i;
            init._equipWeapon = boards[i];
            init._playerWpState = states[i];
        }
        UpgradeF<WarriorUpgrade_MakeFastRate>(up, "MakeFastRate", 0, 50, 0f, 0.5f);
        UpgradeF<WarriorUpgrade_BonusStar>(up, "BonusStar", 0, 50, 0f, 1f);
        // Combine star and make save act on all four boards; each board's combine star rate is 20.
        UpgradeF<WarriorUpgrade_CombineStar>(up, "CombineStar", 0, 50, 2f, 0.1f)._equips = boards;
        UpgradeF<WarriorUpgrade_MakeSave>(up, "MakeSave", 0, 50, 0f, 0.5f)._equips = boards;
        foreach (var b in boards) b._combineStarRate = 20;
        // Upgrade alone sets name, save name and level, leaving max, initial value and step as the
        // component has them.
        var speedStar = Upgrade<WarriorUpgrade_SpeedMakeStar>(up, "SpeedMakeStar", 0);
        speedStar._equipStar = star;
        // The cover over the buy button during the cooldown.
        speedStar._lockBtn = Obj(speedStar.transform, "_lockBtn", false);
        // Its price shows until a drop starts the timer.
        speedStar._timerText = Add<Text>(speedStar.transform, "_timerText");
        speedStar._timerText.text = "50";

        // Auto make and auto combine, with their timers.
        var autos = new Upgrade_Auto[2];
        for (int i = 0; i < 2; i++)
        {
            // Both auto upgrades are named "Auto"; Click tells them apart by scene order, as
            // Upgrade_Auto and Upgrade_Auto#1.
            autos[i] = Upgrade<Upgrade_Auto>(up, "Auto", 0);
            autos[i]._saveNum = i;
            autos[i]._maxLevel = 10;
            // Each starts from 60 with step -5 and max level 10.
            autos[i]._initData = 60;
            autos[i]._calculNum = -5;
            // The timer runs inside the button block, which shows once a level is bought.
            var total = Obj(autos[i].transform, "Total", false);
            // Slot 0 gets the auto-make timer and slot 1 the auto-combine timer; the game manager
            // takes them in that order further down.
            var timer = i == 0 ? Add<AutoMakeOnOff>(total.transform, "Timer")
                : Add<AutoCombineOnOff>(total.transform, "Timer");
            autos[i]._totalBtn = total;
            autos[i]._autoMakeOnOff = timer;
            autos[i]._timerBtn = timer.gameObject;
        }

        // The four skills (rage, lightning, anvil, magic), opened at warrior levels 25/50/75/100.
        var modes = new WarriorUpgrade_CrazyMode[4];
        var skills = new SkillOnOff[4];
        for (int i = 0; i < 4; i++)
        {
            // Even slots are CrazyMode and odd ones MagicMode, so for Click rage and anvil are
            // WarriorUpgrade_CrazyMode and #1, lightning and magic WarriorUpgrade_MagicMode and
            // #1.
            modes[i] = i % 2 == 0 ? Add<WarriorUpgrade_CrazyMode>(up, "Mode" + i) : Add<WarriorUpgrade_MagicMode>(up, "Mode" + i);
            modes[i]._saveName = "Mode";
            modes[i]._saveNum = i;
            modes[i]._maxLevel = 10;
            // Float initial 300 with step -10, price 3 and max level 10 for every skill.
            modes[i]._initDataFloat = 300;
            modes[i]._calculNumFloat = -10;
            modes[i]._priceFloat = 3;
            // The skill button counts from the start (under its lock until CheckOpen), with level 1's
            // delay; a rage from artifact 00 ends only while it shows.
            skills[i] = Add<SkillOnOff>(modes[i].transform, "Skill");
            skills[i]._delayTime = modes[i]._initDataFloat;
            skills[i]._skillNum = i;
            skills[i]._crazyMode = modes[i];
            // Mode and skill point to each other; the skill's object serves as the mode's timer
            // button.
            modes[i]._autoMakeOnOff = skills[i];
            modes[i]._timerBtn = skills[i].gameObject;
        }
        // Both level upgrades see the four modes.
        level._modes = lvFast._modes = modes;
        player._skillOnOff = skills;
        var cheat = Add<SkillCheat>(up, "SkillCheat");
        cheat._modes = modes;
        // Hidden until ViewCheat: the skill cheat button and the artifacts' own level-up buttons.
        cheat._cheatBtns = new[] { Obj(cheat.transform, "CheatSkillBtn", false), Obj(cheat.transform, "ArtifactCheatBtns", false) };

        // Every upgrade still without a state falls back to the weapon state; this runs after
        // Magic and Pet set theirs, so those are kept.
        foreach (var u in All<WarriorUpgrade>(up))
            if (u._playerWpState == null) u._playerWpState = states[0];

        // Artifacts: the manager levels a random one of them. Artifacts 04, 05 and 06 write bonus slots 1, 2
        // and 0 of one board's state (artBoards, in order); after the first eighteen (save numbers kept), one
        // more for each slot a board's state reads, and a second 16 for make-fast rate 1.
        var arts = new List<Artifact_03>();
        // Each artifact that passes "is Artifact_04" takes the next entry, counted by matches
        // already added: the first match goes to board 1 and gets " Shield" added to its name.
        int[] artBoards = { 1, 2, 0, 0, 1, 2, 2, 3, 3 };
        // Twenty-five entries; save numbers follow list position, so the first eighteen hold 0 to
        // 17 and the appended ones 18 to 24. Inserting a type in the middle would shift every
        // later save number.
        foreach (var type in new[] { typeof(Artifact_00), typeof(Artifact_01), typeof(Artifact_02), typeof(Artifact_03),
            typeof(Artifact_04), typeof(Artifact_05), typeof(Artifact_06), typeof(Artifact_09), typeof(Artifact_10),
            typeof(Artifact_11), typeof(Artifact_12), typeof(Artifact_13), typeof(Artifact_14), typeof(Artifact_15),
            typeof(Artifact_16), typeof(Artifact_17), typeof(Artifact_18), typeof(Artifact_19),
            typeof(Artifact_05), typeof(Artifact_06), typeof(Artifact_04), typeof(Artifact_06), typeof(Artifact_04), typeof(Artifact_06), typeof(Artifact_16) })
        {
            // Each listed type must convert to Artifact_03, or this cast throws.
            var a = (Artifact_03)Obj(artifacts.transform, type.Name).AddComponent(type);
            a._saveName = "Art";
            // The count before adding, which equals the list position.
            a._saveNum = arts.Count;
            a._maxLevel = 50;
            a._name = Add<Text>(a.transform, "_name");
            // The shown name comes from the type, as "Artifact 11".
            a._name.text = type.Name.Replace('_', ' ');
            // What a level adds, as its effect reads it; the float ones show it (rates out of 1000 as %).
            a._calculNum = type == typeof(Artifact_11) ? 5 : type == typeof(Artifact_16) ? 2
                : a is Artifact_00 || type == typeof(Artifact_10) || type == typeof(Artifact_12) ? 1 : 10;
            // Only Artifact_00 kinds get float values, chosen by exact type name: Artifact_19 gets
            // initial 60 and step 2.4, and an unlisted name gets 0 and 0.1.
            if (a is Artifact_00 a0)
                (a0._initDataFloat, a0._calculNumFloat) = type.Name switch
                {
                    "Artifact_01" => (0f, 5f), "Artifact_02" => (15f, 1f), "Artifact_15" => (0f, 0.5f),
                    "Artifact_17" => (10f, 0.2f), "Artifact_18" => (0f, 0.5f), "Artifact_19" => (60f, 2.4f),
                    "Artifact_09" or "Artifact_14" => (0f, 1f), _ => (0f, 0.1f),
                };
            // Artifact_01 kinds act on the weapon state.
            if (a is Artifact_01 a1) a1._playerWpState = states[0];
            if (a is Artifact_04 a4)
            {
                a4._playerWpState = states[artBoards[arts.OfType<Artifact_04>().Count()]];
                a._name.text += " " + kinds[a4._playerWpState._type];
            }
            // Counts the Artifact_16s already added: the first gets 0 and the appended one 1.
            if (a is Artifact_16 a16) a16._number = arts.OfType<Artifact_16>().Count();
            arts.Add(a);
        }
        artifacts._artifacts = arts.ToArray();
        // One cheat button per artifact, named after it, under the hidden artifact cheat row;
        // Buttons binds each to its artifact.
        foreach (var a in arts) a._cheatBtn = Obj(cheat._cheatBtns[1].transform, a.name + "Cheat");
        artifacts._warriorUpgrade_Level = level;
        artifacts._priceText = Add<Text>(artifacts.transform, "_priceText");
        // The artifact price text starts at 15.
        artifacts._priceText.text = "15";

        // Buffs: ad x2 (0 make, 1 coin, 2 speed) and shop x3, each with its timer icon.
        var buffs = Obj(t, "Buffs").transform;
        ad._ad_MakeDouble = new Ad_MakeDouble[3];
        ad._shop_MakeDouble = new Ad_MakeDouble[3];
        ad._buffOnOff = new BuffOnOff[3];
        var shopBuffs = new ShopBuff[3];
        for (int i = 0; i < 3; i++)
        {
            // Kind 0 make, 1 coin, 2 speed; ad buffs are value 2 and shop buffs value 3, each with
            // a 1800 s timer. Buff turns value 2 into reward value 100 and 3 into 200.
            ad._ad_MakeDouble[i] = Buff(buffs, i, "Ad", 2, 1800, false);
            // The ad manager's buff icons are the ad buffs' icons.
            ad._buffOnOff[i] = ad._ad_MakeDouble[i]._buffIcon;
            ad._shop_MakeDouble[i] = Buff(buffs, i, "Shop", 3, 1800, true);
        }
        for (int i = 0; i < 3; i++)
        {
            var sb = Add<ShopBuff>(shop.transform, "ShopBuff" + i);
            sb._buyBtn = Ui(sb.transform, "_buyBtn");
            sb._buyBtn.AddComponent<Button>();
            sb._lockBtn = Ui(sb.transform, "_lockBtn", false);
            sb._disCountBtn = Ui(sb.transform, "_disCountBtn", false);
            sb._disCountBtn.AddComponent<Button>();
            sb._typeNum = i;
            sb._price = 100;
            sb._ad_MakeDouble = ad._ad_MakeDouble[i];
            sb._shop_MakeDouble = ad._shop_MakeDouble[i];
            sb._shopBuffIcon = ad._shop_MakeDouble[i]._buffIcon;
            sb._adBuffIcon = ad._ad_MakeDouble[i]._buffIcon.gameObject;
            ad._shop_MakeDouble[i]._shopBuff = sb;
            // Buff made this icon with shop set, so it is a ShopBuffOnOff and the cast holds.
            var icon = (ShopBuffOnOff)ad._shop_MakeDouble[i]._buffIcon;
            icon._shopBuff = sb;
            icon._typeNum = i;
            shopBuffs[i] = sb;
        }
        // A main shop buff refers to itself; each discount entry made next refers to its main.
        for (int i = 0; i < 3; i++) shopBuffs[i]._shopBuff = shopBuffs[i];
        // The discounted renewal (ShopBuff#3..5): its button shows under 3 minutes left and adds the time.
        for (int i = 0; i < 3; i++)
        {
            var sb = shopBuffs[i];
            // Discount entries are created after the three main ones, so Targets lists them as
            // ShopBuff #3 to #5.
            var dis = Add<ShopBuff>(shop.transform, "ShopBuffDiscount" + i);
            dis._disCount = true;
            dis._typeNum = i;
            dis._price = 50;
            dis._shopBuff = sb;
            dis._ad_MakeDouble = sb._ad_MakeDouble;
            dis._shop_MakeDouble = sb._shop_MakeDouble;
            dis._shopBuffIcon = sb._shopBuffIcon;
            dis._adBuffIcon = sb._adBuffIcon;
            // The discount entry shares the main entry's three button objects; Buttons binds it to
            // the discount button only.
            dis._buyBtn = sb._buyBtn;
            dis._lockBtn = sb._lockBtn;
            dis._disCountBtn = sb._disCountBtn;
        }
        nanoo._shopBuff = shopBuffs;
        nanoo._ad_MakeDouble = ad._ad_MakeDouble;

        // Shop items: coins for diamonds, and the starter offer.
        for (int i = 0; i < 4; i++)
        {
            var item = Add<ShopItem>(shop.transform, "CoinItem" + i);
            // Item i gives 1, 5, 12 or 30 for a price of 10, 45, 100 or 240: item 2 is 12 for 100.
            item._calculNum = new[] { 1, 5, 12, 30 }[i];
            item._price = new[] { 10, 45, 100, 240 }[i];
            item._itemMove = i < 2 ? 3 : 5;
        }
        popUp._starterShopItem = shop.GetComponent<SpecialShopItem>();
        // The shop's boards are weapon, shield and helmet; the pet board is not among them.
        shop._equipWeapons = new[] { boards[0], boards[1], boards[2] };

        // Goblin shop items (0 equipment for money, 1 rolled item, 2-3 for diamonds, 4-5 for coins),
        // the set-pack offer's shop, the couriers and the goblin bags' board link.
        var goblins = new GoblineShop[6];
        for (int i = 0; i < 6; i++) goblins[i] = Add<GoblineShop>(popUp.transform, "GoblineShop" + i);
        var goblinSet = Add<GoblineShop>(popUp.transform, "GoblineSetShop");
        ad._goblineItemNum = goblins;
        // Slot 0 holds the set shop, slot 1 goblin item 0.
        shop._goblineShop = new[] { goblinSet, goblins[0] };
        popUp._goblineShop = goblinSet;
        ad._goblinSetBuy = new bool[4];
        ad._goblinSetBuyRate = new bool[3];
        ad._stork = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both couriers start inactive as direct children of the root; their buttons come from
            // AutoWire and are bound in Buttons.
            var stork = Add<StorkMove>(t, i == 0 ? "Stork" : "GoblinStork", false);
            stork._storkNum = i;
            stork._oriMoveSpeed = 1.5f;
            stork._goalPos = -6f;
            Collider(stork.gameObject, 1f);
            stork.gameObject.AddComponent<SpriteRenderer>().sprite = _blank;
            ad._stork[i] = stork.gameObject;
        }
        ad._unityRate = 50;

        // Bags (pockets) the items are dropped on; more open with the capacity (Upgrade_MaxPut).
        gm._pocketCol = new GameObject[5];
        gm._pocketBack = Obj(t, "PocketBack", false);
        for (int i = 0; i < 5; i++)
        {
            // Only Bag0 starts active. Bags stand at x = -4 + 2i on y -6, so Bag4 is at (4, -6).
            var bag = Add<Bag>(t, "Bag" + i, i == 0);
            gm._pocketCol[i] = bag.gameObject;
            bag._bagNum = i;
            bag.tag = "Pocket";
            bag.transform.position = new Vector3(-4f + 2f * i, -6f, 0);
            Collider(bag.gameObject, 0.8f);
            bag._bagIcon = Ui(bag.transform, "Icon");
            // Each bag icon has a 0.2 s "Scale" state.
            Anim(bag._bagIcon).AddState("Scale", 0.2f);
        }

        // Popups: every Animator field of PopUpManager (made by AutoWire) goes into _popUpTotal afterwards.
        popUp._failPopUp = Popup(Ui(popUp.transform, "_failPopUp", false));
        // The first of the pair shows and the second starts hidden; the review and first-reward
        // pairs below follow the same pattern.
        popUp._failSocial = new[] { Ui(popUp._failPopUp.transform, "_failSocial0"), Ui(popUp._failPopUp.transform, "_failSocial1", false) };
        popUp._equipPopUp = Popup(Ui(popUp.transform, "_equipPopUp", false));
        popUp._equipPopUp.gameObject.AddComponent<AniEvent>();
        // The review question, and the thank-you shown after a "like".
        popUp._reviewPopUp = Popup(Ui(popUp.transform, "_reviewPopUp", false));
        option._reviewTalk = new[] { Ui(popUp._reviewPopUp.transform, "_reviewTalk0"), Ui(popUp._reviewPopUp.transform, "_reviewTalk1", false) };
        // The first-boss reward: its claim button, and the mark shown once it is claimed.
        popUp._firstRewardPopUp = Popup(Ui(popUp.transform, "_firstRewardPopUp", false));
        popUp._alram = new[] { Ui(popUp._firstRewardPopUp.transform, "_alram0"), Ui(popUp._firstRewardPopUp.transform, "_alram1", false) };

        // Pets, monsters and bosses, mail rows, ranking rows.
        var pet = (EquipPet)boards[3];
        pet._pets = new GameObject[Tiers];
        for (int n = 0; n < Tiers; n++) pet._pets[n] = PetPrefab(n + 1);
        pet._maxPutPetNum = 1;
        pet._petGroundNum = 0;
        pet._petSkyNum = 0;
        // Pets go under their own folder, which Show walks.
        pet._petForder = Obj(t, "Pets").transform;
        pc._targetPos = Obj(t, "TargetPos").transform;
        // The target point is at x 1.5, the same x as the die smoke and skull effects and the
        // first text position.
        pc._targetPos.position = new Vector3(1.5f, 0, 0);

        // Effects and damage numbers, pooled by CObjectPool; each plays once and hides.
        foreach (var f in typeof(GameManager).GetFields())
        {
            // Every public GameObject field of GameManager ending in "Prefab", except the goblin
            // bag, gets a template: names containing "mgPrefab" get a damage number, the others an
            // effect. Set before AutoWire, these fields are non-null there and are left alone.
            if (f.FieldType == typeof(GameObject) && f.Name.EndsWith("Prefab") && f.Name != "_goblineBagPrefab")
                f.SetValue(gm, f.Name.Contains("mgPrefab") ? DamagePrefab(f.Name) : EffectPrefab(f.Name));
        }
        // This is an array field, so the loop above, which takes only GameObject fields, does not
        // fill it.
        gm._makeFastPrefab = new[] { EffectPrefab("_makeFastPrefab0"), EffectPrefab("_makeFastPrefab1") };
        gm._goblineBagPrefab = Prefab("GoblinBag");
        // The goblin bag gets its own "ObjPool" tag, the items' collider radius and the handler
        // Show reports as a goblin bag.
        gm._goblineBagPrefab.tag = "ObjPool";
        gm._goblineBagPrefab.AddComponent<SpriteRenderer>().sprite = _blank;
        Collider(gm._goblineBagPrefab, 0.4f);
        gm._goblineBagPrefab.AddComponent<MouseEventGobline>();
        gm._boxCoinPrefab = new[] { EffectPrefab("_boxCoinPrefab") };
        gm._diamondPrefab = new[] { EffectPrefab("_diamondPrefab") };
        // The loop above fills both fields, so it must run first.
        gm._dieSmokePrefab.transform.position = gm._skullPrefab.transform.position = new Vector3(1.5f, 0, 0);
        // The lightning skill's clip gives its button back (on its cooldown) when it ends.
        var criLightning = gm._criLightningPrefab.GetComponent<Animator>();
        // Its clip events go to the player's object, with "LightningCriEnd" at 0.5 s.
        criLightning.eventReceiver = player.gameObject;
        criLightning.AddState("Play", 0.5f, null, true, (0.5f, "LightningCriEnd"));

        gen._monsters = new GameObject[Chapters];
        gen._bosses = new GameObject[Chapters];
        for (int c = 0; c < Chapters; c++)
        {
            // Index c holds chapter c + 1 for both monsters and bosses.
            gen._monsters[c] = MonsterPrefab("Monster" + (c + 1), false, c + 1);
            gen._bosses[c] = MonsterPrefab("Boss" + (c + 1), true, c + 1);
        }
        gen._regenPos = Obj(t, "RegenPos").transform;
        // Monsters appear at x 8, right of the target point at 1.5.
        gen._regenPos.position = new Vector3(8f, 0, 0);

        nanoo._mailTr = Ui(popUp.transform, "MailList").transform;
        nanoo._couponInputField = Add<InputField>(nanoo.transform, "_couponInputField");
        // The input field's text component and the coupon text are one Text. Buttons moves the
        // field into the community options page, so the type command reaches it only while that
        // page is active.
        nanoo._couponText = nanoo._couponInputField.textComponent = Add<Text>(nanoo._couponInputField.transform, "_couponText");
        // Mail rows (Mail._kindNum: 0 pay, 1 coin, 2 buff, 3 level, 4 minutes). A buff mail asks first while
        // the other kind of the same buff runs: x3 mails watch the ad x2 buff, x2 mails the shop x3 buff.
        nanoo._buffMail = MailPrefabs("BuffMail", 2, "Gold x3", "Speed x3", "Craft x3", "Gold x2", "Speed x2", "Craft x2");
        // Maps a mail's index modulo 3 to a buff kind: "Speed x2" (index 4) is a 2x mail and
        // watches the shop speed buff, kind 2.
        int[] buffKind = { 1, 2, 0 };
        for (int i = 0; i < 6; i++)
        {
            var mail = nanoo._buffMail[i].GetComponent<Mail>();
            mail._2xBuff = i >= 3;
            mail._buffIcon = (i < 3 ? ad._ad_MakeDouble : ad._shop_MakeDouble)[buffKind[i % 3]]._buffIcon.gameObject;
        }
        // Kind numbers as listed above: packs 0, goblin bags and records 3, coins and gems 1, the
        // courier 4.
        nanoo._packMail = MailPrefabs("PackMail", 0, "Starter pack", "Master pack", "VIP 30 days", "Warrior pack");
        nanoo._goblinMail = MailPrefabs("GoblinMail", 3, "Weapon bag", "Shield bag", "Helmet bag", "Pet bag");
        nanoo._achMail = MailPrefabs("AchMail", 3, "Weapon record", "Shield record", "Helmet record", "Pet record");
        nanoo._coinMail = MailPrefabs("CoinMail", 1, "Coins")[0];
        nanoo._diaMail = MailPrefabs("DiaMail", 1, "Gems")[0];
        nanoo._storkMail = MailPrefabs("StorkMail", 4, "Courier")[0];
        nanoo._noAdsMail = MailPrefabs("NoAdsMail", 0, "No ads")[0];
        // Fifty rows, each with weapon, shield and helmet images.
        ranking._rankInfo = new RankInfo[50];
        var rows = Ui(popUp.transform, "RankingList").transform;
        for (int i = 0; i < 50; i++)
        {
            var row = ranking._rankInfo[i] = Add<RankInfo>(rows, "Rank" + i);
            row._wp = Ui(row.transform, "_wp");
            row._sd = Ui(row.transform, "_sd");
            row._hm = Ui(row.transform, "_hm");
            foreach (var part in new[] { row._wp, row._sd, row._hm }) part.AddComponent<Image>().sprite = _blank;
        }
        // Each warrior's own portrait, and per tier the place of the gear on a row's warrior.
        ranking._idImage = Enumerable.Range(0, Warriors).Select(w => Add<Image>(ranking.transform, "_idImage" + w, false)).ToArray();
        // Each portrait gets a sprite object of its own instead of the shared blank.
        foreach (var image in ranking._idImage) image.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        // Fifty inactive rects per set, placed at x = tier index and y = the set's number:
        // _sdRect[7] sits at (7, 1).
        RectTransform[] gearRects(string name, float y) => Enumerable.Range(0, Tiers).Select(i =>
        {
            var r = Ui(ranking.transform, name + i, false).GetComponent<RectTransform>();
            r.anchoredPosition = new Vector2(i, y);
            return r;
        }).ToArray();
        ranking._wpRect = gearRects("_wpRect", 0);
        ranking._sdRect = gearRects("_sdRect", 1);
        ranking._hmManRect = gearRects("_hmManRect", 2);
        ranking._hmGirlRect = gearRects("_hmGirlRect", 3);
        ranking._chapLang = Enumerable.Range(1, Chapters).Select(c => Add<Text>(ranking.transform, "_chapLang" + c, false)).ToArray();
        for (int c = 0; c < Chapters; c++) ranking._chapLang[c].text = "Chapter " + (c + 1);

        // Sounds: one PlayOneShot each.
        var sounds = Obj(sound.transform, "Fx").transform;
        foreach (var f in typeof(SoundManager).GetFields())
        {
            // Every PlayOneShot field gets its own object under Fx, named after the field.
            if (f.FieldType == typeof(PlayOneShot)) f.SetValue(sound, Add<PlayOneShot>(sounds, f.Name));
        }
        sound._shouting = new PlayOneShot[Warriors];
        for (int w = 0; w < Warriors; w++) sound._shouting[w] = Add<PlayOneShot>(sounds, "_shouting" + w);
        sound._fx = sounds.gameObject;
        // The options' music (0) and sound effects (1) switches turn these off.
        option._music = new[] { Add<AudioSource>(sound.transform, "Music").gameObject, sounds.gameObject };

        // The stage: change clips on the StageManager's own object, chapters' unlock marks.
        stage._stageChangeAni = Anim(stage.gameObject);
        // Each stage change clip is 1 s long and fires ChangeStageBackground halfway through.
        stage._stageChangeAni.AddState("SuccessRegen", 1f, null, false, (0.5f, "ChangeStageBackground"));
        stage._stageChangeAni.AddState("FailRegen", 1f, null, false, (0.5f, "ChangeStageBackground"));
        stage._stageChangeAni.AddState("ChangeRegen", 1f, null, false, (0.5f, "ChangeStageBackground"));
        stage._warriorUpgrade = level;
        // Per-chapter unlocks at the same index: chapter 4 needs warrior level 100 and weapon
        // level 20, chapter 1 needs 0.
        stage._unlockWarriorLv = new[] { 0, 25, 50, 100, 200, 400, 800, 1200 };
        stage._unlockWpLv = new[] { 0, 10, 15, 20, 25, 30, 33, 40 };
        stage._unlockPtLv = 5;
        // Chapter 1 is open from the start (readers index [_chapNum - 1]).
        stage._chapNum = 1;
        stage._specialTime = 120;
        // A new game has its daily dungeon entry (Load sets it again from SpEnT).
        stage._todaySpecial = true;
        stage._chapterNameText = Enumerable.Range(0, Chapters).Select(c => Add<Text>(stage.transform, "_chapterNameText" + c, false)).ToArray();
        for (int c = 0; c < Chapters; c++) stage._chapterNameText[c].text = "Chapter " + (c + 1);
        // The dungeon timer starts inactive.
        stage._dungenTimer = Add<DungenTimer>(stage.transform, "DungenTimer", false);
        bossTimer._limitTime = 30;

        // Scrolling background and decorations, the main screen's tap display, effects.
        Add<BackgroundMove>(t, "Background")._oriMoveSpeed = 1f;
        // The make timer shows on the main screen only (MoveMain).
        gm._makeTimeText = Add<Text>(gm.transform, "_makeTimeText");
        // The tap display shows the make timer text's object.
        Add<ClickPlayer>(t, "ClickPlayer")._timeNumbers = gm._makeTimeText.gameObject;
        Add<FxObjPool>(t, "FxObjPool");
        Add<RectOffset>(popUp.transform, "MailRect");

        // The main screen's boards and panels: 0 main, 1 upgrades, 2 book, 3 artifacts, 4 shop, 5 warriors,
        // 6 skills, 7 mailbox, 8 ranking; the tab bar switches the board.
        gm._tapForder = new GameObject[4];
        // These four folders are the boards Show reads as board 0 to 3.
        for (int i = 0; i < 4; i++) gm._tapForder[i] = Obj(t, "Board" + i);
        gm._maxPutNum = 15;
        gm._maxPutNumText = Enumerable.Range(0, 4).Select(i => Add<Text>(gm.transform, "_maxPutNumText" + i)).ToArray();
        // Each of the four capacity texts starts at 15.
        foreach (var text in gm._maxPutNumText) text.text = gm._maxPutNum.ToString();
        gm._makeNum = 1;
        gm._defaultMakeTime = 5;
        gm._starRate = 20;
        // Two x and two y positions for the make hammer.
        gm._makeHammerXpos = new[] { -3f, 3f };
        gm._makeHammerYpos = new[] { -4.5f, 1.5f };
        gm._makeTimeUpgrade = makeTime;
        gm._autoMakeTimer = autos[0]._autoMakeOnOff;
        gm._autoCombineTimer = autos[1]._autoMakeOnOff;
        var panels = Obj(t, "Panels").transform;
        gm._panel = new GameObject[10];
        // Ten panels, of which only Panel0 starts active.
        for (int i = 0; i < 10; i++) gm._panel[i] = Obj(panels, "Panel" + i, i == 0);
        // The back overlay over every panel but the main one.
        gm._panelBacks = new[] { Obj(panels, "PanelBack", false) };
        gm._panel[0].AddComponent<MoveMain>();
        gm._panel[4].AddComponent<OnEnableCoin>();
        // This listener is a plain delegate, not a ButtonCall, so Program's click cannot address
        // it and Show does not list it.
        shop._shopOnClick = Ui(shop.transform, "_shopOnClick").AddComponent<Button>();
        shop._shopOnClick.onClick.AddListener(() => gm.ClickMainBtn(4));
        // Mail rows go under the mailbox panel, and ranking rows later under the ranking panel, so
        // each shows only while its panel is open.
        nanoo._mailTr.SetParent(gm._panel[7].transform);
        nanoo._mailBlankText = Add<Text>(gm._panel[7].transform, "_mailBlankText", false).gameObject;
        nanoo._mailBlankText.GetComponent<Text>().text = "No mail";
        nanoo._cautionText = Add<Text>(gm._panel[7].transform, "_cautionText", false).gameObject;
        nanoo._cautionText.GetComponent<Text>().text = "Mail is kept for a limited time";
        rows.SetParent(gm._panel[8].transform);
        var bookTap = gm._panel[2].AddComponent<BookCurTap>();
        // The book pages switcher is the only ClickPannel under panel 2, which Buttons relies on
        // to find it.
        bookTap._clickPannel = Obj(gm._panel[2].transform, "BookPages").AddComponent<ClickPannel>();
        bookTap._clickPannel._panels = Enumerable.Range(0, 4).Select(i => Obj(bookTap._clickPannel.transform, "Page" + i)).ToArray();
        var tabs = Obj(t, "TabBar").AddComponent<ClickPannel>();
        // Only the tab bar gets a game manager: the field is in Explicit, so AutoWire leaves it
        // null elsewhere, and Buttons finds the tab bar by it.
        tabs._gameManager = gm;
        tabs._panels = Enumerable.Range(0, 4).Select(i => Obj(tabs.transform, "Tab" + i)).ToArray();
        gm._markObjects = Enumerable.Range(0, 3).Select(i => Obj(t, "Mark" + i, false)).ToArray();
        // Three option pages inside panel 9, all hidden; the option manager's own switcher, added
        // with it above, holds them, and the popup manager gets pages 0 and 1.
        clickPannel._panels = Enumerable.Range(0, 3).Select(i => Obj(gm._panel[9].transform, "OptionPage" + i, false)).ToArray();
        popUp._options = new[] { clickPannel._panels[0], clickPannel._panels[1] };
        popUp._clickPannel = clickPannel;
        // Options: the X marks of music, sound effects and alarm (shown while off), language highlight, reminder texts.
        option._xBtnOn = new bool[3];
        option._xBtn = Enumerable.Range(0, 3).Select(i => Ui(clickPannel._panels[2].transform, "_xBtn" + i, false)).ToArray();
        option._onOffColor = new[] { new Color(0.5f, 0.5f, 0.5f), Color.white };
        option._promiseKor = Ui(clickPannel._panels[0].transform, "_promiseKor", false);
        option._title = Add<Text>(option.transform, "_title", false);
        option._title.text = "Your warrior is waiting";
        option._message = Add<Text>(option.transform, "_message", false);
        option._message.text = "New equipment is ready to make.";
        option._spMessage = Add<Text>(option.transform, "_spMessage", false);
        option._spMessage.text = "The dungeon is open again.";
        // Only the weapon book ends the first play.
        var playFirst = Add<PlayFirst>(t, "PlayFirst");
        playFirst._guide = Ui(playFirst.transform, "_guide");
        Add<Text>(playFirst._guide.transform, "Text").text = "Drag a weapon onto another of its tier";
        // WeaponBook._playFirst is in Explicit, so the other three books keep it null.
        books[0]._playFirst = playFirst;

        // The shared references every manager reads from the root.
        pc._gameManager = gm;
        pc._generator = gen;
        pc._playerState = player;
        pc._popUpManager = popUp;
        pc._stageManager = stage;
        pc._adManager = ad;
        pc._soundManager = sound;
        pc._shopManager = shop;
        pc._optionManager = option;
        pc._bossTimer = bossTimer;
        pc._textPos = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            pc._textPos[i] = Obj(t, "TextPos" + i).transform;
            // Seven points on y 1.5 from x 1.5 in steps of 0.3: TextPos6 is at x 3.3.
            pc._textPos[i].position = new Vector3(1.5f + 0.3f * i, 1.5f, 0);
        }
        pc._textColor = new[] { Color.white, new Color(1f, 0.8f, 0.2f) };
    }

    /// <summary>
    /// The scene's buttons, each bound to its handler and argument as a Button's OnClick is, under
    /// the panel or popup where the player sees it; the texts and marks they go with move there too.
    /// </summary>
    static void Buttons(Transform t, ParentComponent pc)
    {
        var gm = pc._gameManager;
        var popUp = pc._popUpManager;
        var shop = pc._shopManager;
        var ad = pc._adManager;
        var option = pc._optionManager;
        var stage = pc._stageManager;
        var player = pc._playerState;
        // All returns components in hierarchy order, inactive ones included; [0] takes the first.
        var nanoo = All<NaNooManager>(t)[0];
        var count = All<ClickBtnCount>(t)[0];
        var cheat = All<SkillCheat>(t)[0];
        var offAddCoin = All<WarriorUpgrade_OffAddCoin>(t)[0];
        Transform[] panel = gm._panel.Select(p => p.transform).ToArray();

        // Always on screen: the bottom bar (a tap on it may show an interstitial) and the tab bar.
        var bar = Obj(t, "MainBar").transform;
        // Bind on an object that already has a Button adds a second call to it, so a press on
        // ClickMainBtn1 runs the panel switch and then ConutAdNum.
        foreach (int n in new[] { 1, 2, 3, 4, 6 }) Bind(Btn(bar, gm, "ClickMainBtn", n), count, "ConutAdNum");
        Bind(Btn(bar, gm, "ClickMainBtn", 5), player, "OpenCharacterPannel");
        // Mailbox and ranking open through these buttons; there is no ClickMainBtn for panels 7
        // and 8.
        Btn(bar, nanoo, "PostboxItem", true);
        Btn(bar, nanoo, "ViewRanking");
        Bind(Btn(bar, gm, "ClickMainBtn", 9), option, "SetOption");
        Btn(bar, shop, "ClickShopBtn");
        // On the back overlay, so it can be pressed only while the overlay is active.
        Btn(gm._panelBacks[0].transform, gm, "ClickBackBtn");
        var tabs = All<ClickPannel>(t).First(c => c._gameManager != null);
        for (int i = 0; i < 4; i++) Btn(tabs.transform, tabs, "ClickPanelBtn", i);
        // Each bag carries its pocket button; only Bag0 starts active, so the others cannot be
        // pressed yet.
        for (int i = 0; i < gm._pocketCol.Length; i++) Btn(gm._pocketCol[i].transform, gm, "ClickPocketBtn", i);
        // Each courier's button comes from AutoWire inside the inactive courier, so it is
        // pressable only while the courier is shown.
        foreach (var stork in All<StorkMove>(t)) Bind(stork._storkBtn, stork, "ClickBtn");
        var skills = player._skillOnOff;
        // The cover is the mode's lock, so the skill cannot be pressed while the lock shows. The
        // false argument is stored as "False"; Click compares ignoring case, so "click
        // PlayerState.CrazyAttackStart false" matches.
        Bind(skills[0]._skillBtn.gameObject, player, "CrazyAttackStart", false, skills[0]._crazyMode._lockBtn);
        Bind(skills[1]._skillBtn.gameObject, player, "LightningCriStart", null, skills[1]._crazyMode._lockBtn);
        // The exact-type filter takes the two auto upgrades and no subclass of Upgrade_Auto.
        foreach (var auto in All<Upgrade_Auto>(t).Where(a => a.GetType() == typeof(Upgrade_Auto))) Btn(auto._totalBtn.transform, auto, "ClickOnOffBtn");

        // 0 main screen: make, chapters and the dungeon.
        Btn(panel[0], gm, "ClickMakeBtn");
        // Chapter buttons carry 1 to 8.
        for (int c = 1; c <= Chapters; c++) Btn(panel[0], stage, "ClickChapterBtn", c);
        Btn(panel[0], stage, "ClickDungenBtn");

        // 1 coin upgrades and the warrior level; 6 diamond upgrades and skills; 3 artifacts.
        string[] coin = { "Level", "LvFast", "MakeTime", "MakeMax", "MaxPut", "CriDmg", "Magic", "AttackSpeed", "MoveSpeed", "CriRate", "DoubleMake", "MakeStar" };
        // Only upgrades built directly under the Upgrades holder get their price button placed
        // here.
        foreach (var u in All<WarriorUpgrade>(t).Where(u => u.transform.parent.name == "Upgrades"))
        {
            // A public _buyBtn Button field is used when the type has one; otherwise the object of
            // _buyBtnImage.
            var button = (u.GetType().GetField("_buyBtn")?.GetValue(u) as Button)?.gameObject ?? u._buyBtnImage.gameObject;
            // Names in coin go to panel 1; the rest, such as "Mode0" or "AddCoin", to panel 6.
            button.transform.SetParent(panel[coin.Contains(u.name) ? 1 : 6]);
            // Only the modes and the speed star have a cover; other price buttons get null and are
            // never covered.
            Bind(button, u, "CheckPrice", null, (u as WarriorUpgrade_CrazyMode)?._lockBtn ?? (u as WarriorUpgrade_SpeedMakeStar)?._lockBtn);
            // LvFast is held as a WarriorUpgrade_Level, so both level upgrades get their bonus
            // button bound.
            if (u is WarriorUpgrade_Level level)
            {
                level._bonusBtn.transform.SetParent(panel[1]);
                Bind(level._bonusBtn, level, "ClickBonus");
            }
        }
        var artifacts = All<ArtifactManager>(t)[0];
        artifacts._priceBtn.transform.SetParent(panel[3]);
        Bind(artifacts._priceBtn.gameObject, artifacts, "CheckPrice");
        // The cheat rows, shown by ViewCheat (on the option page).
        cheat._cheatBtns[0].transform.SetParent(panel[6]);
        Btn(cheat._cheatBtns[0].transform, cheat, "CheatSkill");
        Btn(cheat._cheatBtns[0].transform, All<WarriorUpgrade_Level>(t)[0], "ClickWar");
        cheat._cheatBtns[1].transform.SetParent(panel[3]);
        foreach (var a in artifacts._artifacts) Bind(a._cheatBtn, a, "UpgradePublic");

        // 2 book: its pages' tabs, each page's entries and their reward marks.
        var pages = All<ClickPannel>(panel[2])[0];
        for (int i = 0; i < 4; i++)
        {
            // Tab buttons ClickPanelBtn0 to ClickPanelBtn3 for the book's four pages.
            Btn(panel[2], pages, "ClickPanelBtn", i);
            var book = pc._weaponBook[i];
            for (int n = 0; n < book._image.Length; n++)
            {
                book._image[n].transform.SetParent(pages._panels[i].transform);
                // Entry n carries tier n + 1; its button starts disabled and its reward mark
                // hidden.
                Bind(book._image[n].gameObject, book, "ClickBookBtn", n + 1);
                Bind(book._reward[n], book, "ClickRewardBtn", n + 1);
            }
        }

        // 4 shop: coin items, x3 buffs (their lock and discount), packs, gems, VIP, the offerwall.
        foreach (var item in All<ShopItem>(shop.transform).Where(i => i.GetType() == typeof(ShopItem)))
        {
            item._buyBtnImage.transform.SetParent(panel[4]);
            // The coin text moves onto its button.
            item._monCoinText.transform.SetParent(item._buyBtnImage.transform);
            Bind(item._buyBtnImage.gameObject, item, "CheckPrice");
        }
        foreach (var buff in All<ShopBuff>(shop.transform))
        {
            // Discount entries come after the main ones in the hierarchy, so each main has already
            // moved the shared buttons into its slot; the discount binds the shared discount
            // button, which its main never binds.
            if (buff._disCount)
            {
                Bind(buff._disCountBtn, buff, "CheckPrice");
                continue;
            }
            var slot = Obj(panel[4], "ShopBuffSlot" + buff._typeNum).transform;
            foreach (var part in new[] { buff._buyBtn, buff._lockBtn, buff._disCountBtn }) part.transform.SetParent(slot);
            // The main entry's buy button is covered by its lock.
            Bind(buff._buyBtn, buff, "CheckPrice", null, buff._lockBtn);
        }
        // Pack products 0, 11 and 13.
        int[] packs = { 0, 11, 13 };
        for (int i = 0; i < 3; i++)
        {
            shop._packs[i].transform.SetParent(panel[4]);
            Btn(shop._packs[i].transform, shop, "ClickBuyBtn", packs[i]);
        }
        // Products 1 to 6 on panel 4, named ClickBuyBtn1 to ClickBuyBtn6.
        for (int n = 1; n <= 6; n++) Btn(panel[4], shop, "ClickBuyBtn", n);
        foreach (var text in shop._priceText.Concat(shop._currencyText)) text.transform.SetParent(panel[4]);
        var vip = Obj(panel[4], "VipSlot").transform;
        // The VIP offer is product 7, under the VIP lock.
        Btn(vip, shop, "ClickBuyBtn", 7, shop._vipLockBtn);
        foreach (var mark in new[] { shop._vipLockBtn, shop._bestVipIcon, shop._vipTimerIcon }) mark.transform.SetParent(vip);
        // The VIP marks show while VIP runs (the lock over its offer too), the best-offer mark after the starter pack.
        foreach (var mark in new[] { shop._vipIcon, shop._vipLockBtn, shop._bestVipIcon, shop._vipTimerIcon }) mark.SetActive(false);
        shop._vipTimerText[0].transform.SetParent(shop._vipIcon.transform);
        shop._vipTimerText[1].transform.SetParent(shop._vipTimerIcon.transform);
        Btn(panel[4], All<TapjoyManager>(t)[0], "OfferWall");

        // 5 warriors: their price boxes; only the owned warrior's box (0) holds the select button.
        Btn(panel[5], player, "SelectArrowBtn", true);
        Btn(panel[5], player, "SelectArrowBtn", false);
        foreach (var box in player._priceBox) box.transform.SetParent(panel[5]);
        // Only box 0 gets the select button.
        Btn(player._priceBox[0].transform, player, "SelectWarriorBtn");

        // 7 mailbox: each mail row's claim button (the rows are cloned from these).
        foreach (var mail in nanoo._buffMail.Concat(nanoo._packMail).Concat(nanoo._goblinMail).Concat(nanoo._achMail)
            .Concat(new[] { nanoo._coinMail, nanoo._diaMail, nanoo._storkMail, nanoo._noAdsMail }).Select(m => m.GetComponent<Mail>()))
            Bind(mail._btn, mail, "ClickGetBtn");

        // 9 options: page 2 the main page, 0 languages, 1 community, coupon and cloud.
        var options = option.GetComponent<ClickPannel>();
        Transform main = options._panels[2].transform, languages = options._panels[0].transform, community = options._panels[1].transform;
        // Switches 0 to 2 on the main options page.
        for (int n = 0; n < 3; n++) Btn(main, option, "SetOnOff", n);
        for (int n = 0; n < 2; n++) Btn(main, options, "OptionClickPanelBtn", n);
        Btn(main, cheat, "ViewCheat");
        Btn(main, nanoo, "CopyId");
        nanoo._uuidText.transform.SetParent(main);
        Btn(main, popUp, "LoadPopUp", 0);
        for (int n = 0; n < option._languageBtnColor.Length; n++)
        {
            option._languageBtnColor[n].transform.SetParent(languages);
            Bind(option._languageBtnColor[n].gameObject, option, "LanguageOnOff", n);
        }
        string[] links = { "OpenForum", "FacebookFanPage", "TwitterFanPage", "OpenHelp" };
        for (int n = 0; n < links.Length; n++)
        {
            // Each link also calls CheckFirstVisit with its slot, and its reward mark moves onto
            // the link.
            var link = Bind(Btn(community, nanoo, links[n]), option, "CheckFirstVisit", n);
            option._visitReward[n].transform.SetParent(link.transform);
        }
        Btn(community, nanoo, "ForumThread", true);
        nanoo._couponInputField.transform.SetParent(community);
        Btn(community, nanoo, "CouponCheck");
        // Both side pages get a button back to the main page, 2.
        foreach (var page in new[] { languages, community }) Btn(page, options, "OptionClickPanelBtn", 2);

        // Popups: each button closes its popup after its call, as the scene's OnClick lists do.
        Transform rewardPopUp = popUp._rewardPopUp[0].transform, adPopUp = popUp._rewardPopUp[1].transform;
        foreach (var part in popUp._rewardKindNom.Append(popUp._rewardText[0].gameObject).Append(popUp._vipBuff[0])) part.transform.SetParent(rewardPopUp);
        foreach (var part in popUp._rewardKindAd.Append(popUp._rewardText[1].gameObject).Append(popUp._vipBuff[1])) part.transform.SetParent(adPopUp);
        popUp._rewardPopUpBtn.transform.SetParent(rewardPopUp);
        // The button is made active; Close disables it after its call, so it cannot be pressed
        // again until game code enables it.
        popUp._rewardPopUpBtn.gameObject.SetActive(true);
        Close(Bind(popUp._rewardPopUpBtn.gameObject, ad, "RewardPopUp"), popUp._rewardPopUp[0], popUp._rewardPopUpBtn);
        Close(Btn(adPopUp, ad, "TreasureClickYes", true), popUp._rewardPopUp[1]);
        Close(Btn(adPopUp, ad, "TreasureClickYes", false), popUp._rewardPopUp[1]);
        // Either offline button disables both.
        Close(Bind(popUp._offLineBtn[0].gameObject, offAddCoin, "ClickGet", false), popUp._offLineRewardPopUp, popUp._offLineBtn);
        Close(Bind(popUp._offLineBtn[1].gameObject, ad, "OffLineClickYes"), popUp._offLineRewardPopUp, popUp._offLineBtn);
        foreach (var title in nanoo._newsTitleText) title.transform.SetParent(popUp._newsPopUp.transform);
        // News titles carry 0 to 2 and the event image 3.
        for (int n = 0; n < nanoo._newsTitleText.Length; n++) Bind(nanoo._newsTitleText[n].gameObject, nanoo, "OpenForumView", n);
        nanoo._eventImg.transform.SetParent(popUp._newsPopUp.transform);
        nanoo._eventImg.gameObject.SetActive(false);
        Bind(nanoo._eventImg.gameObject, nanoo, "OpenForumView", 3);
        Close(Btn(popUp._newsPopUp.transform, offAddCoin, "NewsPopUpEnd"), popUp._newsPopUp);
        nanoo._crossProImg.transform.SetParent(popUp._crossProPopUp.transform);
        Bind(nanoo._crossProImg.gameObject, nanoo, "ClickCrossPromotion");
        Close(Btn(popUp._unLock[1].transform, stage, "ClickStart"), popUp._stagePopUp);
        Close(Btn(popUp._specialBox[1].transform, stage, "ClickStartDungen"), popUp._specialPopUp);
        Close(Btn(popUp._specialBox[2].transform, stage, "PassCheck"), popUp._specialPopUp);
        Btn(popUp._alram[0].transform, popUp, "GetRewardAlramPopUp");
        Close(Btn(popUp._alram[1].transform, option, "SetOnAlram"), popUp._firstRewardPopUp);
        // Both review buttons sit under the first talk: the True call leaves the popup open, the
        // False call closes it.
        for (int n = 0; n < 2; n++) Close(Btn(option._reviewTalk[0].transform, option, "ClickReviewBtn", n == 0), n == 0 ? null : popUp._reviewPopUp);
        Btn(popUp._saveLoadExplain[0].transform, nanoo, "StorageSave");
        Btn(popUp._saveLoadExplain[0].transform, nanoo, "StorageLoad");
        Btn(popUp._saveLoadExplain[3].transform, nanoo, "StorageSave");
        Btn(popUp._starterPopUp.transform, shop, "ClickBuyBtn", 0);
        Btn(popUp._vipPopUp.transform, shop, "ClickBuyBtn", 7);
        Btn(popUp._masterPopUp.transform, shop, "ClickBuyBtn", 11);
        // Explanation popups 0 to 3 sell products 3 to 6.
        for (int n = 0; n < 4; n++) Btn(popUp._shopPopUpExplain[n].transform, shop, "ClickBuyBtn", 3 + n);

        // The goblin popup: set 0 the goblin's own items (item 0 for money, 1-3 for diamonds, 4-5 for
        // coins), sets 1-4 the set packs' offers.
        var goblins = ad._goblineItemNum;
        Transform goblinShop = popUp._goblineSet[0].transform;
        for (int i = 0; i < 2; i++) ad._goblineNum1[i].transform.SetParent(goblinShop);
        for (int i = 0; i < goblins.Length; i++)
        {
            var g = goblins[i];
            // Items 0 and 1 use the existing _goblineNum1 slots; the others get new slots.
            var slot = i < 2 ? ad._goblineNum1[i].transform : Obj(goblinShop, "GoblinItem" + i).transform;
            g._priceText.transform.SetParent(slot);
            g._itemImage.transform.SetParent(slot);
            // Both fields are in Explicit, so the arrays set here are the only values they get.
            g._buyCheck = new[] { Ui(slot, "_buyCheck", false) };
            // Item 0 buys product 9 through the shop; items 1 to 3 buy for diamonds and 4 and 5
            // for coins.
            g._priceBtn = new[] { i == 0 ? Btn(slot, shop, "ClickBuyBtn", 9) : Btn(slot, g, i < 4 ? "ClickBuyItemDia" : "ClickBuyItemCoin") };
        }
        int[] setPacks = { 8, 10, 12, 14 };
        var setShop = popUp._goblineShop;
        setShop._buyCheck = Enumerable.Range(1, 4).Select(k => Ui(popUp._goblineSet[k].transform, "_buyCheck", false)).ToArray();
        // Set k, from 1 to 4, sells product 8, 10, 12 or 14.
        setShop._priceBtn = Enumerable.Range(1, 4).Select(k => Btn(popUp._goblineSet[k].transform, shop, "ClickBuyBtn", setPacks[k - 1])).ToArray();
    }

    /// <summary>A new button under parent whose OnClick calls target's method with arg.</summary>
    static GameObject Btn(Transform parent, Component target, string method, object arg = null, GameObject cover = null)
    {
        // The object name is method plus argument, as "ClickMainBtn5", or the method alone when
        // there is no argument.
        var go = Ui(parent, method + arg);
        go.AddComponent<Image>().sprite = _blank;
        return Bind(go, target, method, arg, cover);
    }

    /// <summary>Adds a call to the OnClick of the button on go (made if missing).</summary>
    static GameObject Bind(GameObject go, Component target, string method, object arg = null, GameObject cover = null)
    {
        // An existing Button is reused, so calls bound to one object stack in bind order.
        var button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        var call = go.AddComponent<ButtonCall>();
        call._target = target;
        call._method = method;
        // The argument is kept as text (true becomes "True"), and ButtonCall.Call converts it back
        // to the handler's parameter type.
        call._arg = arg?.ToString();
        call._cover = cover;
        button.onClick.AddListener(call.Call);
        return go;
    }

    /// <summary>After its calls the button closes its popup and disables the given buttons.</summary>
    static void Close(GameObject go, Animator popUp, params Button[] disable)
    {
        var button = go.GetComponent<Button>();
        // With a null popup only the disable listeners are added; all of them run after the calls
        // already bound.
        if (popUp != null) button.onClick.AddListener(() => popUp.SetTrigger("Close"));
        foreach (var b in disable) button.onClick.AddListener(() => b.enabled = false);
    }

    static T Upgrade<T>(Transform parent, string name, int level) where T : WarriorUpgrade
    {
        var u = Add<T>(parent, name);
        // The object name doubles as the save name.
        u._saveName = name;
        u._curLevel = level;
        return u;
    }

    static T UpgradeI<T>(Transform parent, string name, int level, int max, int init, int calcul) where T : WarriorUpgrade_Int
    {
        var u = Upgrade<T>(parent, name, level);
        u._maxLevel = max;
        u._initData = init;
        u._calculNum = calcul;
        return u;
    }

    /// <summary>
    /// Float upgrades must derive from WarriorUpgrade_MakeTime.
    /// </summary>
    static T UpgradeF<T>(Transform parent, string name, int level, int max, float init, float calcul) where T : WarriorUpgrade_MakeTime
    {
        var u = Upgrade<T>(parent, name, level);
        u._maxLevel = max;
        u._initDataFloat = init;
        u._calculNumFloat = calcul;
        return u;
    }

    static Ad_MakeDouble Buff(Transform parent, int kind, string from, int value, float time, bool shop)
    {
        var go = Obj(parent, from + "Buff" + kind);
        // Kind 0 makes the make buff, 1 the coin buff, 2 the speed buff.
        Ad_MakeDouble buff = kind == 0 ? go.AddComponent<Ad_MakeDouble>() : kind == 1 ? go.AddComponent<Ad_CoinDouble>() : go.AddComponent<Ad_SpeedDouble>();
        // Value 2 gives 100, any other value 200.
        buff._rewardValue = value == 2 ? 100 : 200;
        buff._saveName = from + "Buff";
        buff._saveNum = kind.ToString();
        // Shop buffs get a ShopBuffOnOff icon and ad buffs a BuffOnOff; the icon starts inactive
        // and calls the buff back.
        var icon = shop ? Add<ShopBuffOnOff>(go.transform, "Icon", false) : Add<BuffOnOff>(go.transform, "Icon", false);
        icon._delayTime = time;
        icon._callBack = buff;
        buff._buffIcon = icon;
        return buff;
    }

    // ---- prefabs (inactive templates outside the scene, cloned by the pools) ----

    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        // Parented under the inactive holder, so the template is inactive in the hierarchy and
        // Program leaves it out.
        go.transform.SetParent(_prefabs);
        return go;
    }

    static GameObject ItemPrefab(string kind, int tier)
    {
        var go = Prefab(kind + tier);
        go.tag = "Equip";
        go.AddComponent<SpriteRenderer>().sprite = _blank;
        Collider(go, 0.4f);
        var m = go.AddComponent<MouseEventEquip>();
        m._tearLevel = tier;
        // Power doubles per tier from 10: tier 1 gives 10, tier 4 gives 80.
        m._power = Math.Pow(2, tier - 1) * 10;
        m._moveYPosUp = 2f;
        m._moveYPosDown = -5f;
        return go;
    }

    static GameObject StarPrefab()
    {
        // A tag of its own: stars merge with stars (MouseEventStar), and the boards' "Equip"
        // scans (counts, pets, powers) leave them out, as their count is.
        var go = Prefab("Star");
        go.tag = "Star";
        go.AddComponent<SpriteRenderer>().sprite = _blank;
        Collider(go, 0.4f);
        var m = go.AddComponent<MouseEventStar>();
        m._tearLevel = 0;
        m._moveYPosUp = 2f;
        m._moveYPosDown = -5f;
        return go;
    }

    static GameObject PetPrefab(int tier)
    {
        var go = Prefab("Pet" + tier);
        // Even tiers are tagged "PetGround" and odd ones "Pet": tier 4 is a ground pet.
        go.tag = tier % 2 == 0 ? "PetGround" : "Pet";
        var p = go.AddComponent<Pet>();
        p._tearLevel = tier;
        p._delayTime = 2.76f;
        // The attack mover is an inactive child named "Attack" whose origin is the pet's own
        // transform.
        var attack = Obj(go.transform, "Attack", false);
        var move = attack.AddComponent<PetAttackMove>();
        move._pet = p;
        move._moveSpeed = 10f;
        move._oriPos = go.transform;
        p._petAttack = attack;
        // Two animation children: "Idle" shows and a second "Attack" starts hidden.
        p._petAniObject = new[] { Obj(go.transform, "Idle"), Obj(go.transform, "Attack", false) };
        return go;
    }

    static GameObject EffectPrefab(string name)
    {
        var go = Prefab(name);
        go.AddComponent<SpriteRenderer>().sprite = _blank;
        var a = Anim(go);
        // Six 0.5 s states, with Play as the default.
        foreach (var state in new[] { "Play", "Smoke", "Skull", "Start", "Move", "LastMove" })
            a.AddState(state, 0.5f, null, true);
        a.defaultState = "Play";
        return go;
    }

    static GameObject DamagePrefab(string name)
    {
        var go = Prefab(name);
        var e = go.AddComponent<AniEvent>();
        e._dmgText = Add<Text>(go.transform, "Text");
        // Damage numbers go back to the pool after 0.6 s and move at speed 1.
        e._poolTime = 0.6f;
        go.AddComponent<TextMove>()._moveSpeed = 1f;
        return go;
    }

    static GameObject MonsterPrefab(string name, bool boss, int chapter)
    {
        var go = Prefab(name);
        if (boss) go.tag = "Boss";
        go.AddComponent<SpriteRenderer>().sprite = _blank;
        var a = Anim(go);
        // The 0.2 s damage clip goes back to Idle, firing the start event at 0 and the end event
        // at 0.2.
        a.AddState("Damage", 0.2f, "Idle", false, (0f, "DamagedEffectStart"), (0.2f, "DamagedEffectEnd"));
        a.AddState("Idle", 1f);
        go.AddComponent<DamageEffect>();
        var damage = go.AddComponent<MonsterDamage>();
        damage._monsterAnimator = a;
        // Bosses carry their chapter number; only bosses get the "Boss" tag.
        damage._maxBoss = boss;
        damage._maxBossNum = chapter;
        go.AddComponent<MonsterMove>()._oriMoveSpeed = 2f;
        return go;
    }

    static GameObject[] MailPrefabs(string name, int kind, params string[] titles)
    {
        var result = new GameObject[titles.Length];
        for (int i = 0; i < titles.Length; i++)
        {
            var go = Prefab(name + i);
            // Mail rows are UI objects with a hidden title Text.
            go.AddComponent<RectTransform>();
            var mail = go.AddComponent<Mail>();
            mail._kindNum = kind;
            mail._title = Add<Text>(go.transform, "_title", false);
            mail._title.text = titles[i];
            result[i] = go;
        }
        return result;
    }

    // ---- small builders ----

    static GameObject Obj(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        // Deactivated after parenting, so the object is inactive from the start.
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Ui(Transform parent, string name, bool active = true)
    {
        var go = Obj(parent, name, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Obj(parent, name, active).AddComponent<T>();
    }

    static Animator Anim(GameObject go)
    {
        // An existing Animator is reused, so states add to it.
        return go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
    }

    static Animator Popup(GameObject go)
    {
        var a = Anim(go);
        a.AddState("Open", 0.3f);
        // Open and Close are both 0.3 s.
        a.AddState("Close", 0.3f, null, true);
        return a;
    }

    static CircleCollider2D Collider(GameObject go, float radius)
    {
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        return c;
    }

    static T[] All<T>(Transform t) where T : Component
    {
        // Inactive objects included, in hierarchy order.
        return t.GetComponentsInChildren<T>(true);
    }

    // ---- wiring what the inspector would hold ----

    static bool IsLeaf(Type type)
    {
        // The types MakeLeaf can create.
        return type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform)
            || type == typeof(Text) || type == typeof(Image) || type == typeof(Button) || type == typeof(InputField)
            || type == typeof(Animator) || type == typeof(SpriteRenderer) || type == typeof(AudioSource);
    }

    static object MakeLeaf(Type type, Transform parent, string name)
    {
        // A name containing "PopUp", in any case, starts inactive: "_buffPopUp0" does,
        // "_priceText" does not.
        bool popup = name.IndexOf("PopUp", StringComparison.OrdinalIgnoreCase) >= 0;
        var go = Ui(parent, name, !popup);
        if (type == typeof(GameObject)) return go;
        // The RectTransform added by Ui serves both Transform and RectTransform fields.
        if (type == typeof(Transform) || type == typeof(RectTransform)) return go.GetComponent(type);
        // Animator leaves become popups with Open and Close states.
        if (type == typeof(Animator)) return Popup(go);
        // Buttons get an Image before the Button.
        if (type == typeof(Button)) go.AddComponent<Image>();
        var c = go.AddComponent(type);
        if (c is Image image) image.sprite = _blank;
        if (c is SpriteRenderer sr) sr.sprite = _blank;
        return c;
    }

    static int LengthOf(Type owner, FieldInfo f)
    {
        // Walks from the component's own type up to MonoBehaviour, so the most derived key found
        // wins; with none the length is DefaultLength, 4.
        for (var type = owner; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            if (Lengths.TryGetValue(type.Name + "." + f.Name, out int n)) return n;
        return DefaultLength;
    }

    /// <summary>
    /// Fills every serialized reference the explicit wiring left empty: a component of a type the
    /// scene holds once, a new child UI object for a leaf type, placeholder art, and arrays of the
    /// lengths the code reads. [HideInInspector] fields are left to the game's code.
    /// </summary>
    static void AutoWire(Transform root)
    {
        // Templates are wired too, but references are searched only among scene behaviours, so
        // AutoWire never points a template at another template.
        var components = root.GetComponentsInChildren<Component>(true).Concat(_prefabs.GetComponentsInChildren<Component>(true)).ToList();
        var scene = root.GetComponentsInChildren<MonoBehaviour>(true);
        foreach (var c in components)
        {
            // Only MonoBehaviours whose type has no namespace are wired, which leaves out the
            // plugin types.
            if (!(c is MonoBehaviour) || c.GetType().Namespace != null) continue;
            // Each class level is handled on its own with declared fields only, so an inherited
            // field is seen once, at the level that declares it.
            for (var type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                // A popup's texts and marks sit inside it, up to the next [Header], so they show only while it is open.
                Transform container = c.transform;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // A [Header] ends the previous popup's group.
                    if (f.IsDefined(typeof(HeaderAttribute))) container = c.transform;
                    // Hidden, readonly and Explicit fields are skipped; the Explicit key uses the
                    // declaring class's name.
                    if (f.IsDefined(typeof(HideInInspector)) || f.IsInitOnly || Explicit.Contains(type.Name + "." + f.Name)) continue;
                    var ft = f.FieldType;
                    bool popup = f.Name.Contains("PopUp") && (ft == typeof(Animator) || ft == typeof(GameObject));
                    // A popup Animator already set by Build becomes the container for the fields
                    // after it.
                    if (popup && f.GetValue(c) is Animator open) container = open.transform;
                    // Set references and non-empty arrays are kept; an empty array is filled like
                    // a null one.
                    if (f.GetValue(c) != null && !(ft.IsArray && ((Array)f.GetValue(c)).Length == 0)) continue;
                    if (ft.IsArray)
                    {
                        var et = ft.GetElementType();
                        // The length is looked up from the component's own type, so a subclass key
                        // can differ from its base's.
                        int n = LengthOf(c.GetType(), f);
                        var arr = Array.CreateInstance(et, n);
                        if (IsLeaf(et))
                            for (int i = 0; i < n; i++) arr.SetValue(MakeLeaf(et, container, f.Name + i), i);
                        else if (et == typeof(Sprite))
                            for (int i = 0; i < n; i++) arr.SetValue(_blank, i);
                        else if (!et.IsValueType && et != typeof(string))
                            continue;
                        f.SetValue(c, arr);
                    }
                    else if (IsLeaf(ft))
                    {
                        // A new popup goes directly under the component, not inside an earlier
                        // popup, and then holds the fields after it.
                        var leaf = MakeLeaf(ft, popup ? c.transform : container, f.Name);
                        f.SetValue(c, leaf);
                        if (popup) container = leaf is GameObject g ? g.transform : ((Component)leaf).transform;
                    }
                    else if (ft == typeof(Sprite))
                        f.SetValue(c, _blank);
                    else if (ft == typeof(Material))
                        f.SetValue(c, new Material());
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        // A reference is set only when exactly one scene behaviour fits the field
                        // type; none or several leave it null.
                        var found = scene.Where(s => ft.IsInstanceOfType(s)).Distinct().ToList();
                        if (found.Count == 1) f.SetValue(c, found[0]);
                    }
                }
            }
        }
    }
}

/*
 * Creates the app-level objects and the game data under a root transform, filling each component's
 * fields as an inspector would. Texts get localization terms and art gets the shared blank sprite.
 * Build calls the builders in a fixed order: settings and audio, the Easy Mobile initializer and
 * the UI sound player, then the global config, whose instance BuildProfiles needs for the AI
 * profile ids. Most values go in through Fill, which sets fields by name in pairs, so private
 * fields and struct entries can be written without setters. Effect and notification prefabs are
 * assembled here too, and MakeQuestDisplay is shared with the menu builder.
 */
using System.Collections.Generic;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The app-level objects of "GameplayScene" and the game's data, with the values an inspector would hold: app
/// controller, audio, Easy Mobile, global config, cards config, quests, achievements, profiles with their portraits,
/// frames and titles, notifications. Texts are localization terms; art is the blank placeholder.
/// </summary>
public static class GameData
{
    /// <summary>
    /// Profile ids for the human player, the guest and the tutor; the three AI profile ids come
    /// from GlobalConfig instead.
    /// </summary>
    public const int PlayerId = 0;
    public const int GuestId = 1;
    public const int TutorialId = 5;

    /// <summary>
    /// BuildGlobalConfig must run before BuildProfiles, which reads ProfileIdEasy, ProfileIdMedium
    /// and ProfileIdHard from the returned instance. The menu builder later finds these objects
    /// with GetComponentInChildren under the same root, so this must run first.
    /// </summary>
    public static void Build(Transform root, Camera camera)
    {
        BuildSettingsAndAudio(root);
        SceneKit.Make<EasyMobileInitializer>("EasyMobileInitializer", root);
        SceneKit.Make<UISoundPlayer>("UISoundPlayer", root);

        GlobalConfig global = BuildGlobalConfig(root);
        BuildCards(root);
        BuildQuests(root);
        BuildAchievements(root);
        BuildProfiles(root, global);
        BuildNotifications(root);
    }

    /// <summary>The global config with the sprite tags that card and quest texts expand into (TextUtils).</summary>
    public static GlobalConfig BuildGlobalConfig(Transform root)
    {
        GlobalConfig global = SceneKit.Make<GlobalConfig>("GlobalConfig", root);
        global.TagPoints = "<sprite name=points>";
        global.TagPointsSmall = "<sprite name=points_small>";
        global.TagCoin = "<sprite name=coin>";
        global.TagXp = "<sprite name=xp>";
        return global;
    }

    /// <summary>Fills fields of a plain object or of a boxed struct, by name.</summary>
    static object Fill(object target, params object[] namesAndValues)
    {
        // Arguments alternate name and value: index i is a field name and i + 1 is its value, so
        // the array length must be even, or the last read goes past the end. Example: Fill(x,
        // "id", 3, "price", 25) makes two Set calls.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            SceneKit.Set(target, (string)namesAndValues[i], namesAndValues[i + 1]);
        }
        // Returning target matters for structs: the changes land in the box that was passed in, so
        // the caller must unbox the return value, as every caller here does with a cast.
        return target;
    }

    static AudioClip Clip(string name)
    {
        // A mono clip of 4410 samples at 44100 Hz, so 0.1 seconds long and not streamed; the name
        // only labels it.
        return AudioClip.Create(name, 4410, 1, 44100, false);
    }

    /// <summary>The app controller, which holds the settings, and the audio that plays at their levels.</summary>
    public static void BuildSettingsAndAudio(Transform root)
    {
        SceneKit.Make<AppController>("AppController", root);
        BuildAudio(root);
    }

    static void BuildAudio(Transform root)
    {
        AudioManager audio = SceneKit.Make<AudioManager>("AudioManager", root);
        // Music is made as a child of the AudioManager and set to loop.
        audio.Music = SceneKit.Make<AudioSource>("Music", audio);
        audio.Music.clip = Clip("Music");
        audio.Music.loop = true;
        // Every public instance field of type AudioManager.Sfx gets its own clip named after the
        // field, so a new Sfx field needs no change here. Each such field must already hold an
        // instance, or setting Clip throws.
        foreach (FieldInfo f in typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(AudioManager.Sfx))
            {
                ((AudioManager.Sfx)f.GetValue(audio)).Clip = Clip(f.Name);
            }
        }
    }

    public static void BuildCards(Transform root)
    {
        CardsConfig cards = SceneKit.Make<CardsConfig>("CardsConfig", root);
        // One entry per Card.Suit, None (index 5) included; a suit without an effect holds null where the code checks.
        for (int i = 0; i < Card.suitsNumberTotal; i++)
        {
            string suit = ((Card.Suit)i).ToString();
            // isSuit is false only for the indices from Card.suitsNumber up to
            // Card.suitsNumberTotal, and those get null building prefabs below.
            bool isSuit = i < Card.suitsNumber;
            // Each of the seven lists gets exactly one entry per index, which keeps them aligned
            // with the Card.Suit values; skipping an entry in one list would shift every later
            // suit in it.
            cards.logSuits.Add(SceneKit.Blank);
            cards.logWorkingBackground.Add(SceneKit.Blank);
            // The working log effect is made for every index, None included, unlike the three
            // building prefab lists.
            cards.logWorkingVfx.Add(SceneKit.Prefab("LogWorkingVfx" + suit, typeof(RectTransform)));
            cards.buildingSuits.Add(SceneKit.Blank);
            cards.buildingSuitVfxPrefabs.Add(isSuit ? SceneKit.Prefab("BuildingSuitVfx" + suit) : null);
            cards.buildingConnectionPrefabs.Add(isSuit ? SceneKit.Prefab("BuildingConnection" + suit, typeof(SpriteRenderer)) : null);
            cards.WorkingBuildingVfxPrefabs.Add(isSuit ? WorkingBuildingVfxPrefab("WorkingBuildingVfx" + suit) : null);
        }

        // A sprite of its own for a working building, so the printout can tell it.
        Sprite active = UnityEngine.Sprite.Create(SceneKit.Blank.texture, SceneKit.Blank.rect, SceneKit.Blank.pivot, 1);
        // One AssetsInfo per Card.Type in enum order, so a list index equals the card type's
        // value. Title and rule go in as plain term strings, and the description as a
        // LocalizedString.
        for (int i = 0; i < Card.cardsNumber; i++)
        {
            string type = ((Card.Type)i).ToString();
            cards.assetsInfo.Add((CardsConfig.AssetsInfo)Fill(new CardsConfig.AssetsInfo(),
                "_title", "Cards/" + type + "_Title",
                "_rule", "Cards/" + type + "_Rule",
                "_description", (LocalizedString)("Cards/" + type + "_Description"),
                "_face", SceneKit.Blank,
                "_ruleLogSymbol", SceneKit.Blank,
                "_buildingActive", active,
                "_buildingInactive", SceneKit.Blank,
                "_environmentAbove", SceneKit.Blank,
                "_environmentUnder", SceneKit.Blank,
                "_tooltipPicture", SceneKit.Blank));
        }
    }

    /// <summary>Glow and particles of a working building: the three particle systems need a renderer each.</summary>
    static GameObject WorkingBuildingVfxPrefab(string name)
    {
        GameObject prefab = SceneKit.Prefab(name);
        WorkingBuildingVfx vfx = prefab.AddComponent<WorkingBuildingVfx>();
        vfx.glowGround = SceneKit.Sprite("GlowGround", vfx);
        vfx.glowAura = SceneKit.Sprite("GlowAura", vfx);
        vfx.LinesFront = SceneKit.Obj("LinesFront", vfx, typeof(ParticleSystem), typeof(Renderer)).GetComponent<ParticleSystem>();
        vfx.LinesBack = SceneKit.Obj("LinesBack", vfx, typeof(ParticleSystem), typeof(Renderer)).GetComponent<ParticleSystem>();
        vfx.Twinkle = SceneKit.Obj("Twinkle", vfx, typeof(ParticleSystem), typeof(Renderer)).GetComponent<ParticleSystem>();
        vfx.FadeInTime = 0.5f;
        vfx.FadeInDelay = 0.5f;
        vfx.ShutdownTime = 0.5f;
        return prefab;
    }

    /// <summary>The building's spawn effect (Building.VfxSpawnPrefab): the rising building sprite.</summary>
    public static GameObject BuildingVfxSpawnPrefab()
    {
        GameObject prefab = SceneKit.Prefab("BuildingVfxSpawn");
        BuildingVfxSpawn vfx = prefab.AddComponent<BuildingVfxSpawn>();
        vfx.BuildingSprite = SceneKit.Sprite("Building", vfx);
        return prefab;
    }

    /// <summary>The building's demolish effect (Building.VfxDemolishPrefab).</summary>
    public static GameObject BuildingVfxDemolishPrefab()
    {
        // The BuildingVfxDemolish component comes with the prefab; the Dust sprite is only a
        // child, and no field points to it.
        GameObject prefab = SceneKit.Prefab("BuildingVfxDemolish", typeof(BuildingVfxDemolish));
        SceneKit.Sprite("Dust", prefab.transform);
        return prefab;
    }

    static QuestInfo Quest(QuestsPoolTag pool, int id, bool isProgressVisible, params int[] progressAndReward)
    {
        // progressAndReward holds a progress target and a gold reward for each level, so its
        // length must be even. levels.Count, read before each Add, is the zero-based level index
        // given to GenerateQuestGenericTerm. Example: Quest(S, 1, false, 20, 25, 25, 35, 30, 50)
        // makes three levels: 20 for 25 gold at index 0, 25 for 35 at index 1, and 30 for 50 at
        // index 2.
        var levels = new List<QuestInfo.LevelInformation>();
        for (int i = 0; i < progressAndReward.Length; i += 2)
        {
            levels.Add((QuestInfo.LevelInformation)Fill(new QuestInfo.LevelInformation(),
                "progressMax", progressAndReward[i],
                "rewardGold", progressAndReward[i + 1],
                "descriptionTerm", (LocalizedString)GlobalConfig.GenerateQuestGenericTerm(pool, id, levels.Count),
                "gfx", SceneKit.Blank));
        }
        return (QuestInfo)Fill(new QuestInfo(), "id", id, "isProgressVisible", isProgressVisible, "levelInfo", levels);
    }

    /// <summary>The quest ids are those QuestTester moves; per level: progress to reach, then gold.</summary>
    static void BuildQuests(Transform root)
    {
        // Ids restart at 0 in each pool, so a quest is told apart by its pool tag and id together,
        // the same pair its description terms are built from. Only the gather quests have visible
        // progress.
        const QuestsPoolTag S = QuestsPoolTag.Single;
        const QuestsPoolTag G = QuestsPoolTag.Gather;
        var single = new List<QuestInfo>
        {
            Quest(S, 0, false, 1, 25),                      // win a game
            Quest(S, 1, false, 20, 25, 25, 35, 30, 50),     // score that much in one round
            Quest(S, 2, false, 60, 25, 75, 35, 90, 50),     // score that much in one game
        };
        var gather = new List<QuestInfo>
        {
            Quest(G, 0, true, 10, 25, 20, 40, 30, 60),      // build buildings
            Quest(G, 1, true, 3, 25, 6, 40, 9, 60),         // build Palace buildings
            Quest(G, 2, true, 3, 25, 6, 40, 9, 60),         // Library
            Quest(G, 3, true, 3, 25, 6, 40, 9, 60),         // Garden
            Quest(G, 4, true, 3, 25, 6, 40, 9, 60),         // Temple
            Quest(G, 5, true, 3, 25, 6, 40, 9, 60),         // Stronghold
            Quest(G, 6, true, 100, 25, 200, 40, 300, 60),   // score points in total
            Quest(G, 7, true, 2, 30, 4, 50, 6, 75),         // win games
        };
        QuestsConfig quests = SceneKit.Make<QuestsConfig>("QuestsConfig", root);
        // Both pools, Single first, are assigned by name as one list.
        SceneKit.Set(quests, "pools", new List<QuestsPool>
        {
            (QuestsPool)Fill(new QuestsPool(), "poolTag", S, "questsInfo", single),
            (QuestsPool)Fill(new QuestsPool(), "poolTag", G, "questsInfo", gather),
        });
    }

    /// <summary>Ids 0 to 31 as AchievementTester unlocks them; the name is the game service's id.</summary>
    static readonly string[] AchievementNames =
    {
        "AllHandsOnDeck", "OverOneHundered", "GodKing", "InTheLastMoment", "Domination", "DoubleDouble", "TripleDouble",
        "Quadruple", "OneZero", "TwoZero", "ThreeZero", "MasterOfSword", "MasterOfScience", "MasterOfSpirit",
        "MasterOfCourt", "MasterOfLife", "GrandMasterOfSword", "GrandMasterOfScience", "GrandMasterOfSpirit",
        "GrandMasterOfCourt", "GrandMasterOfLife", "Collectionist", "PrioritizedGoal", "OvertakeTheEra",
        "EnormousOvertake", "ChampionOfSkyPillars", "ChampionOfTheManaWell", "ChampionOfMazeOfTheDamned",
        "ChampionOfEternalPalace", "ChampionOfCitadelOfTheProphets", "ChampionOfVestibule", "ChampionOfJinnShackles",
    };

    static void BuildAchievements(Transform root)
    {
        var list = new List<AchievementInfo>();
        // The array index becomes the id, so reordering or inserting names changes which id
        // unlocks which achievement. All 32 get 10 points and terms built from the name, such as
        // Achievements/GodKing_Title.
        for (int id = 0; id < AchievementNames.Length; id++)
        {
            string name = AchievementNames[id];
            list.Add((AchievementInfo)Fill(new AchievementInfo(),
                "id", id,
                "name", name,
                "title", (LocalizedString)("Achievements/" + name + "_Title"),
                "earnedDescription", (LocalizedString)("Achievements/" + name + "_Earned"),
                "preEarnedDescription", (LocalizedString)("Achievements/" + name + "_PreEarned"),
                "gfx", SceneKit.Blank,
                "points", 10));
        }
        SceneKit.Set(SceneKit.Make<AchievementsConfig>("AchievementsConfig", root), "achievements", list);
    }

    /// <summary>
    /// unlockAtLevel defaults to -1; only portrait 3, the Locked one, passes a level.
    /// </summary>
    static ProfileItem Item(int id, ProfileItemStatus status, int price, int unlockAtLevel = -1)
    {
        return (ProfileItem)Fill(new ProfileItem(),
            "id", id, "statusDefault", status, "price", price, "unlockAtLevel", unlockAtLevel,
            "gfx", SceneKit.Blank, "background", SceneKit.Blank);
    }

    static void BuildProfiles(Transform root, GlobalConfig global)
    {
        ProfilesManager manager = SceneKit.Make<ProfilesManager>("ProfilesManager", root);

        // Shop: one owned default, buyable ones, one unlocking at level 1; the AI faces are not for sale.
        manager.Portraits = SceneKit.Make<ProfileItemsLibrary>("Portraits", manager);
        // Ids 4 to 8 are Unobtainable and are the portraitIds of the guest, easy, medium, hard and
        // tutor profiles below. Frame 3, also Unobtainable, is the frameId all five of them use.
        SceneKit.Set(manager.Portraits, "items", new List<ProfileItem>
        {
            Item(0, ProfileItemStatus.Owned, 0),
            Item(1, ProfileItemStatus.Unlocked, 25),
            Item(2, ProfileItemStatus.Unlocked, 60),
            Item(3, ProfileItemStatus.Locked, 40, 1),
            Item(4, ProfileItemStatus.Unobtainable, 0),
            Item(5, ProfileItemStatus.Unobtainable, 0),
            Item(6, ProfileItemStatus.Unobtainable, 0),
            Item(7, ProfileItemStatus.Unobtainable, 0),
            Item(8, ProfileItemStatus.Unobtainable, 0),
        });
        manager.Frames = SceneKit.Make<ProfileItemsLibrary>("Frames", manager);
        SceneKit.Set(manager.Frames, "items", new List<ProfileItem>
        {
            Item(0, ProfileItemStatus.Owned, 0),
            Item(1, ProfileItemStatus.Unlocked, 25),
            Item(2, ProfileItemStatus.Unlocked, 60),
            Item(3, ProfileItemStatus.Unobtainable, 0),
        });

        manager.Titles = SceneKit.Make<LevelsTitlesConfig>("Titles", manager);
        // requiredXp per level, ascending: level 0 needs 0, level 3 needs 450 and level 9 needs
        // 3200. Terms use two-digit levels through "D2", so level 3 reads Titles/TITLE_03.
        int[] xp = { 0, 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200 };
        for (int level = 0; level < xp.Length; level++)
        {
            manager.Titles.Levels.Add((LevelsTitlesConfig.TitleInfo)Fill(new LevelsTitlesConfig.TitleInfo(),
                "titleTerm", "Titles/TITLE_" + level.ToString("D2"), "requiredXp", xp[level]));
        }
        // Four custom title terms in the order easy, medium, hard, tutor. The AI and tutor
        // profiles below pass 0 to 3 as levelOrTitle with isCustomTitle true, matching this order.
        manager.Titles.CustomTitleTerms = new List<string>
        {
            "Titles/TITLE_AI_EASY", "Titles/TITLE_AI_MEDIUM", "Titles/TITLE_AI_HARD", "Titles/TITLE_TUTOR",
        };

        // The player gets an empty nick that is not localized, level 0, and portrait 0 and frame
        // 0, the Owned defaults. Of the profiles built here, only the player gets the persisted,
        // questing, progress and achievement flags.
        Profile player = MakeProfile(manager, "Player", PlayerId, string.Empty, false, 0, false, 0, 0);
        Fill(player, "isPersisted", true, "isQuestingEnabled", true, "isProgressPossible", true, "isAchievementPossible", true);
        Profile guest = MakeProfile(manager, "Guest", GuestId, "Profiles/NICK_GUEST", true, 0, false, 4, 3);
        Profile easy = MakeProfile(manager, "AIEasy", global.ProfileIdEasy, "Profiles/NICK_AI_EASY", true, 0, true, 5, 3);
        Profile medium = MakeProfile(manager, "AIMedium", global.ProfileIdMedium, "Profiles/NICK_AI_MEDIUM", true, 1, true, 6, 3);
        Profile hard = MakeProfile(manager, "AIHard", global.ProfileIdHard, "Profiles/NICK_AI_HARD", true, 2, true, 7, 3);
        Profile tutor = MakeProfile(manager, "Tutor", TutorialId, "Profiles/NICK_TUTOR", true, 3, true, 8, 3);
        // AI strength and XP rewards rise with difficulty, and a draw pays half a win: 50/25,
        // 100/50, 150/75. The tutor has hard's strength, medium's rewards and isTutorial.
        Fill(easy, "isAI", true, "aiStrenght", 30, "xpRewardWin", 50, "xpRewardDraw", 25);
        Fill(medium, "isAI", true, "aiStrenght", 65, "xpRewardWin", 100, "xpRewardDraw", 50);
        Fill(hard, "isAI", true, "aiStrenght", 100, "xpRewardWin", 150, "xpRewardDraw", 75);
        Fill(tutor, "isAI", true, "aiStrenght", 100, "isTutorial", true, "xpRewardWin", 100, "xpRewardDraw", 50);
        // The tutor is left out, so questing and achievements against it are not enabled here.
        foreach (Profile ai in new[] { easy, medium, hard })
        {
            Fill(ai, "isQustingAgainstThisPlayerEnabled", true, "isAchievementAgainstThisPlayerEnabled", true);
        }
        SceneKit.Set(manager, "activePlayerProfile", player);
        SceneKit.Set(manager, "guestProfile", guest);
    }

    static Profile MakeProfile(ProfilesManager manager, string name, int id, string nick, bool isLocalizedNick,
        int levelOrTitle, bool isCustomTitle, int portraitId, int frameId)
    {
        // Each profile is a component on its own child of the ProfilesManager; later Fill calls
        // add the flags not set here.
        return (Profile)Fill(SceneKit.Make<Profile>(name, manager),
            "id", id, "nick", nick, "isLocalizedNick", isLocalizedNick, "levelOrTitle", levelOrTitle,
            "isCustomTitle", isCustomTitle, "portraitId", portraitId, "frameId", frameId);
    }

    static void BuildNotifications(Transform root)
    {
        NotificationsController notifications = SceneKit.Obj("Notifications", root, typeof(RectTransform), typeof(NotificationsController)).GetComponent<NotificationsController>();
        notifications.EnterPosition = SceneKit.Obj("EnterPosition", notifications, typeof(RectTransform));
        notifications.DisplayPosition = SceneKit.Obj("DisplayPosition", notifications, typeof(RectTransform));
        notifications.ExitPosition = SceneKit.Obj("ExitPosition", notifications, typeof(RectTransform));
        // Entry and exit both sit at y 700, 250 units above the display position at y 450;
        // notificationOffset, set by name, moves 150 down in y.
        notifications.EnterPosition.transform.localPosition = new Vector3(0, 700, 0);
        notifications.DisplayPosition.transform.localPosition = new Vector3(0, 450, 0);
        notifications.ExitPosition.transform.localPosition = new Vector3(0, 700, 0);
        SceneKit.Set(notifications, "notificationOffset", new Vector3(0, -150, 0));

        // The quest notification carries a full QuestDisplay from MakeQuestDisplay, the same
        // layout the profile panel's quest slots use.
        GameObject quest = SceneKit.Prefab("QuestNotification", typeof(RectTransform), typeof(Notification));
        MakeQuestDisplay(quest);
        notifications.QuestNotificationPrefab = quest;

        // Only the Portrait image is handed to UnlockedPortraitDisplay; the "Unlocked" text is
        // fixed by its term.
        GameObject portrait = SceneKit.Prefab("PortraitNotification", typeof(RectTransform), typeof(Notification), typeof(UnlockedPortraitDisplay));
        portrait.GetComponent<UnlockedPortraitDisplay>().Gfx = SceneKit.Image("Portrait", portrait.transform);
        SceneKit.Text("Unlocked", portrait.transform).gameObject.AddComponent<Localize>().Term = "UI/UI_PORTRAIT_UNLOCKED";
        notifications.PortraitNotificationPrefab = portrait;

        notifications.AchievementNotificationPrefab = AchievementPrefab("AchievementNotification", true);

        // Always active, as it is looked up by FindObjectOfType; its list is shown in the profile panel (MenuScene).
        AchievementHistory history = SceneKit.Obj("AchievementHistory", root, typeof(RectTransform), typeof(AchievementHistory)).GetComponent<AchievementHistory>();
        // History entries use the same layout as the notification, without the Notification
        // component.
        history.AchievementNotificationPrefab = AchievementPrefab("AchievementEntry", false);
    }

    static GameObject AchievementPrefab(string name, bool isNotification)
    {
        GameObject prefab = SceneKit.Prefab(name, typeof(RectTransform));
        if (isNotification)
        {
            prefab.AddComponent<Notification>();
        }
        AchievementDisplay display = prefab.AddComponent<AchievementDisplay>();
        display.Gfx = SceneKit.Image("Gfx", display);
        display.Title = SceneKit.Text("AchievementTitle", display);
        display.Description = SceneKit.Text("AchievementDescription", display);
        return prefab;
    }

    /// <summary>A QuestDisplay on the object, with its image, texts and progress bar (the "no quest" text is a term).</summary>
    public static QuestDisplay MakeQuestDisplay(GameObject go)
    {
        // Every child hangs under the display's own object, except the progress text, which is a
        // child of the progress bar object.
        QuestDisplay display = go.AddComponent<QuestDisplay>();
        display.Gfx = SceneKit.Image("QuestGfx", display);
        display.Description = SceneKit.Text("QuestDescription", display);
        display.NoQuestInfo = SceneKit.Text("NoQuest", display);
        display.NoQuestInfo.gameObject.AddComponent<Localize>().Term = "UI/UI_QUEST_NONE";
        display.progress = SceneKit.Obj("QuestProgress", display, typeof(RectTransform), typeof(QuestProgressBar)).GetComponent<QuestProgressBar>();
        display.progress.Bar = SceneKit.Obj("Bar", display.progress, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        display.progress.ProgressTxt = SceneKit.Text("QuestProgressText", display.progress);
        display.rewardValue = SceneKit.Text("QuestReward", display);
        return display;
    }
}

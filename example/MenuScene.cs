/*
 * Builds the menu UI under a GameController, reading objects the game-data builder already placed
 * under root: the UI sound player, the profiles manager, the global config, the app controller and
 * the achievement history. Panels are MenuPanel children of a MenuPanelsManager, and buttons are
 * wired by method name as persistent listeners, so clicks reach GameController, a panel's Show or
 * the controllers added here. Every button builder reads the sound player from a static field, so
 * Build must set it first. ShopTileNames, added to the shop tile prefabs, renames each tile's
 * buttons and texts after its item id.
 */
using System.Reflection;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menus of "GameplayScene" under the GameController: a MenuPanelsManager whose starting panel (Entering) asks
/// the MenuEnteringHandler for the profile creator or the main menu, and the panels reached from the main menu
/// (tutorial offer, difficulty, settings, shop, profile, cards). Buttons have unique names for the host's commands.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Btn hands this to every button it makes, so it must be set before any button is built.
    /// </summary>
    static UISoundPlayer sound;

    public static void Build(Transform root, Camera camera, GameplayController gameplay)
    {
        // These lookups need GameData.Build to have run on the same root; a missing component
        // gives null, and the calls below then fail.
        sound = root.GetComponentInChildren<UISoundPlayer>();
        ProfilesManager profiles = root.GetComponentInChildren<ProfilesManager>();
        GlobalConfig global = root.GetComponentInChildren<GlobalConfig>();
        // Read once here; the main menu, shop and profile panels are all bound to this profile.
        Profile player = profiles.ActivePlayerProfile;

        GameController game = SceneKit.Obj("GameController", root, typeof(RectTransform), typeof(GameController)).GetComponent<GameController>();
        game.Gameplay = gameplay;
        // The tutor is found by GameData.TutorialId, the id its profile was created with.
        game.TutorialProfile = profiles.Find(GameData.TutorialId);

        MenuPanelsManager menu = SceneKit.Obj("Menu", game, typeof(RectTransform), typeof(MenuPanelsManager)).GetComponent<MenuPanelsManager>();
        // The handler sits on the menu object. The Entering panel calls its OnEnteringToMenu on
        // activation, and it is given both MainMenu and ProfileCreator just below.
        MenuEnteringHandler entering = menu.gameObject.AddComponent<MenuEnteringHandler>();

        MenuPanel enteringPanel = Panel("Entering", menu);
        enteringPanel.OnPanelActivate.AddPersistentListener(entering, "OnEnteringToMenu");
        menu.startingPanel = enteringPanel;

        MenuPanel main = Panel("MainMenu", menu);
        entering.MainMenu = main;
        entering.ProfileCreator = ProfileCreator(menu, main);

        // Main menu
        ProfileInfo("PlayerInfo", main, player, true, false);
        Btn("QuickPlay", main, game, "QuickPlay");
        Btn("HotSeat", main, game, "HotSeatStart");
        Button resume = Btn("Resume", main, game, "GameRestore");
        // The resume button's controller refreshes each time the main menu activates.
        main.OnPanelActivate.AddPersistentListener(resume.gameObject.AddComponent<ButtonResumeController>(), "Refresh");
        MenuPanel settings = Settings(menu, main);
        Btn("Settings", main, settings, "Show");
        MenuPanel shop = Shop(menu, main, player);
        Btn("Shop", main, shop, "Show");
        MenuPanel profile = ProfileView(menu, main, profiles, global);
        // The history list parent is a child of the profile panel and is given to the
        // AchievementHistory made by GameData, so its entries appear in that panel.
        root.GetComponentInChildren<AchievementHistory>().AchievementsHistoryList = SceneKit.Obj("AchievementsHistoryList", profile, typeof(RectTransform)).transform;
        Btn("Profile", main, profile, "Show");
        MenuPanel cards = Cards(menu, main);
        Btn("Cards", main, cards, "Show");
        Btn("Achievements", main, game, "AchievementsUIShow");
        Btn("Quit", main, root.GetComponentInChildren<AppController>(), "QuitApp");

        // Tutorial offer, shown by QuickPlay while the tutorial setting is on
        game.PanelTutorialMsg = Panel("TutorialOffer", menu);
        Term(SceneKit.Text("TutorialOfferText", game.PanelTutorialMsg), "UI/UI_TUTORIAL_OFFER");
        Btn("TutorialStart", game.PanelTutorialMsg, game, "TutorialStart");
        Btn("TutorialReject", game.PanelTutorialMsg, game, "TutorialReject");
        // Back on these panels shows the main menu, with the Back sound instead of Click.
        Back(game.PanelTutorialMsg, main);

        // Difficulty: one selector per AI profile
        game.PanelDifficulty = Panel("Difficulty", menu);
        // The ids come from GlobalConfig, the same ones the AI profiles were created with.
        Opponent("Easy", game.PanelDifficulty, profiles.Find(global.ProfileIdEasy));
        Opponent("Medium", game.PanelDifficulty, profiles.Find(global.ProfileIdMedium));
        Opponent("Hard", game.PanelDifficulty, profiles.Find(global.ProfileIdHard));
        Back(game.PanelDifficulty, main);
    }

    static MenuPanel Panel(string name, Component parent)
    {
        return SceneKit.Obj(name, parent, typeof(RectTransform), typeof(MenuPanel)).GetComponent<MenuPanel>();
    }

    /// <summary>A button wired to target's method, with the click sound before it as a UI button has.</summary>
    static Button Btn(string name, Component parent, Object target, string method, string soundMethod = "Click")
    {
        Button button = SceneKit.Button(name, parent, sound, soundMethod);
        // A null target leaves the click unwired, so the caller can add its own listener
        // afterwards, as Opponent and Switch do.
        if (target != null)
        {
            button.onClick.AddPersistentListener(target, method);
        }
        return button;
    }

    static Button Back(Component parent, MenuPanel main)
    {
        return Btn("Back", parent, main, "Show", "Back");
    }

    static T Term<T>(T text, string term) where T : Component
    {
        // Returns the same text, so calls can nest, as in Term(SceneKit.Text(...), term).
        text.gameObject.AddComponent<Localize>().Term = term;
        return text;
    }

    static T Listener<T>(T listener, Profile profile) where T : ProfileListener
    {
        // profile is set by name, so any ProfileListener subclass gets its profile the same way
        // before its own fields are filled.
        SceneKit.Set(listener, "profile", profile);
        return listener;
    }

    /// <summary>
    /// isTexts adds the nick and title, and isFlashes adds flash images over the avatar. The main
    /// menu uses texts only, the shop flashes only, and the profile panel both.
    /// </summary>
    static ProfileInfoDisplay ProfileInfo(string name, Component parent, Profile profile, bool isTexts, bool isFlashes)
    {
        ProfileInfoDisplay info = Listener(SceneKit.Obj(name, parent, typeof(RectTransform), typeof(ProfileInfoDisplay)).GetComponent<ProfileInfoDisplay>(), profile);
        AvatarController avatar = SceneKit.Obj("Avatar", info, typeof(RectTransform), typeof(AvatarController)).GetComponent<AvatarController>();
        avatar.Background = SceneKit.Image("Background", avatar);
        avatar.Portrait = SceneKit.Image("Portrait", avatar);
        // Children are created in drawing order, background, portrait, then frame, so the frame
        // renders on top.
        avatar.Frame = SceneKit.Image("Frame", avatar);
        info.Avatar = avatar;
        if (isTexts)
        {
            info.Nick = SceneKit.Text("Nick", info);
            info.Title = SceneKit.Text("Title", info).gameObject.AddComponent<Localize>();
        }
        if (isFlashes)
        {
            info.PortraitFlash = Flash("PortraitFlash", avatar);
            info.FrameFlash = Flash("FrameFlash", avatar);
        }
        return info;
    }

    static FlashImage Flash(string name, Component parent)
    {
        FlashImage flash = SceneKit.Image(name, parent).gameObject.AddComponent<FlashImage>();
        flash.Image = flash.GetComponent<Image>();
        // Starting at the FlashImage's TransparentColor keeps the flash invisible at first.
        flash.Image.color = flash.TransparentColor;
        return flash;
    }

    static Slider Bar(string name, Component parent, float max)
    {
        Slider slider = SceneKit.Obj(name, parent, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // Only the maximum is set; the minimum keeps the Slider default of 0.
        slider.maxValue = max;
        return slider;
    }

    static MenuPanel ProfileCreator(Component menu, MenuPanel main)
    {
        MenuPanel panel = Panel("ProfileCreator", menu);
        ProfileCreatorController creator = panel.gameObject.AddComponent<ProfileCreatorController>();
        creator.MainMenu = main;
        creator.inputField = SceneKit.Obj("NameInput", panel, typeof(RectTransform), typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        creator.inputField.onValueChanged.AddPersistentListener(creator, "OnProfileNameChanged");
        // Continue starts non-interactable; the creator receives every edit of the name through
        // OnProfileNameChanged.
        creator.Continue = Btn("Continue", panel, creator, "Accept");
        creator.Continue.interactable = false;
        return panel;
    }

    static void Opponent(string name, Component parent, Profile opponent)
    {
        // The button gets the OpponentSelect sound and no target; OpponentAccept is added
        // afterwards, so it runs after the sound.
        Button button = Btn(name, parent, null, null, "OpponentSelect");
        OpponentSelector selector = button.gameObject.AddComponent<OpponentSelector>();
        selector.OpponentProfile = opponent;
        button.onClick.AddPersistentListener(selector, "OpponentAccept");
    }

    static MenuPanel Settings(Component menu, MenuPanel main)
    {
        MenuPanel panel = Panel("SettingsPanel", menu);
        SettingsController settings = panel.gameObject.AddComponent<SettingsController>();
        panel.OnPanelActivate.AddPersistentListener(settings, "Refresh");

        // The sound slider runs from 0 to soundLevelMultiplier, and the music slider from 0 to 1.
        settings.soundLevel = Bar("SoundLevel", panel, settings.soundLevelMultiplier);
        settings.soundLevel.onValueChanged.AddPersistentListener(settings, "SoundValueChanged");
        settings.musicLevel = Bar("MusicLevel", panel, 1);
        settings.musicLevel.onValueChanged.AddPersistentListener(settings, "MusicVolumeChanged");
        // Both switches report their new state to the settings methods through
        // ToggleSwitch.OnValueChanged.
        settings.AIMovementSwitch = Switch("AIMovesSwitch", panel, settings, "ToggleAIMovementVisibility");
        settings.TutorialSwitch = Switch("TutorialSwitch", panel, settings, "ToggleTutorial");
        // The language shown by its name: a term translated in each language as the language's own name.
        LanguageSource languages = Object.FindObjectOfType<LanguageSource>();
        // A LanguageSource must already be in the scene; otherwise FindObjectOfType returns null
        // and AddTerm throws.
        languages.AddTerm("UI/UI_LANGUAGE", languages.Languages.ToArray());
        Term(SceneKit.Text("Language", panel), "UI/UI_LANGUAGE");
        Btn("LanguagePrev", panel, settings, "LanguagePrev");
        Btn("LanguageNext", panel, settings, "LanguageNext");

        // The music level is saved on leaving.
        Back(panel, main).onClick.AddPersistentListener(settings, "Save");
        return panel;
    }

    /// <summary>A switch: its button flips it, and the new state goes to target's method.</summary>
    static ToggleSwitch Switch(string name, Component parent, Object target, string method)
    {
        Button button = Btn(name, parent, null, null, "Toggle");
        ToggleSwitch toggle = button.gameObject.AddComponent<ToggleSwitch>();
        // A click flips the toggle, which raises OnValueChanged, so the target's method is called
        // after the Toggle sound.
        button.onClick.AddPersistentListener(toggle, "Toggle");
        toggle.OnGraphic = SceneKit.Image("On", toggle).gameObject;
        toggle.OffGraphic = SceneKit.Image("Off", toggle).gameObject;
        toggle.OnValueChanged.AddPersistentListener(target, method);
        return toggle;
    }

    static MenuPanel Shop(Component menu, MenuPanel main, Profile player)
    {
        MenuPanel panel = Panel("ShopPanel", menu);
        ProfileCustomizationController shop = panel.gameObject.AddComponent<ProfileCustomizationController>();
        shop.Profile = player;
        ProfileInfo("ShopAvatar", panel, player, false, true);
        // The gold display is bound to the player; its text sits on the panel, not under the
        // display object.
        Listener(SceneKit.Obj("ShopGold", panel, typeof(RectTransform), typeof(ProfileGoldDisplay)).GetComponent<ProfileGoldDisplay>(), player).Gold = SceneKit.Text("Gold", panel);
        shop.PortraitPanelsList = SceneKit.Obj("Portraits", panel, typeof(RectTransform)).transform;
        shop.FramePanelsList = SceneKit.Obj("Frames", panel, typeof(RectTransform)).transform;

        // Tile prefabs: ProfileCustomizationController makes one per item at its Start and calls Init on it.
        GameObject portrait = SceneKit.Prefab("PortraitTile", typeof(RectTransform), typeof(InventoryPortraitPanel));
        InventoryPortraitPanel p = portrait.GetComponent<InventoryPortraitPanel>();
        p.Frame = SceneKit.Image("Frame", p);
        p.Portrait = SceneKit.Image("Portrait", p);
        p.priceText = SceneKit.Text("PortraitPrice", p);
        p.ButtonBuy = SceneKit.Button("BuyPortrait", p, p, "Buy");
        p.ButtonSelect = SceneKit.Button("SelectPortrait", p, p, "Select");
        p.lockInfo = Term(SceneKit.Text("PortraitLocked", p), "UI/UI_SHOP_LOCKED").gameObject;
        // ShopTileNames renames this tile's buttons and texts after its item id once the tile
        // starts.
        portrait.AddComponent<ShopTileNames>();
        shop.PortraitPanelPrefab = portrait;

        GameObject frame = SceneKit.Prefab("FrameTile", typeof(RectTransform), typeof(InventoryFramePanel));
        InventoryFramePanel f = frame.GetComponent<InventoryFramePanel>();
        f.Background = SceneKit.Image("Background", f);
        f.Frame = SceneKit.Image("Frame", f);
        f.priceText = SceneKit.Text("FramePrice", f);
        f.ButtonBuy = SceneKit.Button("BuyFrame", f, f, "Buy");
        f.ButtonSelect = SceneKit.Button("SelectFrame", f, f, "Select");
        f.lockInfo = Term(SceneKit.Text("FrameLocked", f), "UI/UI_SHOP_LOCKED").gameObject;
        frame.AddComponent<ShopTileNames>();
        shop.FramePanelPrefab = frame;

        Back(panel, main);
        return panel;
    }

    static MenuPanel ProfileView(Component menu, MenuPanel main, ProfilesManager profiles, GlobalConfig global)
    {
        Profile player = profiles.ActivePlayerProfile;
        MenuPanel panel = Panel("ProfilePanel", menu);
        ProfileViewer viewer = panel.gameObject.AddComponent<ProfileViewer>();
        viewer.Profile = player;

        ProfileInfo("ProfileInfo", panel, player, true, true);
        ProfileProgressionDisplay progression = Listener(SceneKit.Obj("Progression", panel, typeof(RectTransform), typeof(ProfileProgressionDisplay)).GetComponent<ProfileProgressionDisplay>(), player);
        progression.Progression = Bar("XpBar", progression, 1);
        progression.XpCurrentTxt = SceneKit.Text("Xp", progression);
        Listener(SceneKit.Obj("ProfileGold", panel, typeof(RectTransform), typeof(ProfileGoldDisplay)).GetComponent<ProfileGoldDisplay>(), player).Gold = SceneKit.Text("ProfileGoldText", panel);

        // The texts with tags are translated as their tags alone, so the values put in show.
        LanguageSource languages = Object.FindObjectOfType<LanguageSource>();
        // AddTerm takes one translation per argument, three here, and each is just the tag.
        languages.AddTerm("UI/UI_PROFILE_TITLE_NEXT", "{title}", "{title}", "{title}");
        foreach (string level in new[] { "EASY", "MEDIUM", "HARD" })
        {
            languages.AddTerm("UI/UI_PROFILE_STATS_" + level, "{wins} / {games}", "{wins} / {games}", "{wins} / {games}");
        }
        TextMeshProUGUI next = Term(SceneKit.Text("TitleNext", panel), "UI/UI_PROFILE_TITLE_NEXT");
        // The display is given the {title} tag and receives the Localize event, which fires on
        // each localization of the text.
        ProfileTitleNextDisplay titleNext = Listener(next.gameObject.AddComponent<ProfileTitleNextDisplay>(), player);
        titleNext.TitleTag = "{title}";
        next.GetComponent<Localize>().LocalizeEvent.AddPersistentListener(titleNext, "OnModifyLocalization");

        WinStats("StatsEasy", panel, player, profiles.Find(global.ProfileIdEasy), "UI/UI_PROFILE_STATS_EASY");
        WinStats("StatsMedium", panel, player, profiles.Find(global.ProfileIdMedium), "UI/UI_PROFILE_STATS_MEDIUM");
        WinStats("StatsHard", panel, player, profiles.Find(global.ProfileIdHard), "UI/UI_PROFILE_STATS_HARD");

        // The two quest slots reuse GameData.MakeQuestDisplay on plain objects.
        viewer.Slot0 = GameData.MakeQuestDisplay(SceneKit.Obj("QuestSlot0", panel, typeof(RectTransform)));
        viewer.Slot1 = GameData.MakeQuestDisplay(SceneKit.Obj("QuestSlot1", panel, typeof(RectTransform)));

        Back(panel, main);
        return panel;
    }

    static void WinStats(string name, Component parent, Profile player, Profile opponent, string term)
    {
        // The term's text holds {wins} / {games}. The stats display gets both tags plus the player
        // and the opponent, receives each localization through OnModifyLocalization, and drives a
        // 0 to 1 bar placed under the text.
        TextMeshProUGUI text = Term(SceneKit.Text(name, parent), term);
        WinStatsDisplay stats = text.gameObject.AddComponent<WinStatsDisplay>();
        stats.Profile = player;
        stats.Opponent = opponent;
        stats.GamesTag = "{games}";
        stats.WinsTag = "{wins}";
        stats.WinsBar = Bar(name + "Bar", text, 1);
        text.GetComponent<Localize>().LocalizeEvent.AddPersistentListener(stats, "OnModifyLocalization");
    }

    static MenuPanel Cards(Component menu, MenuPanel main)
    {
        MenuPanel panel = Panel("CardsPanel", menu);
        CardsInfoController info = panel.gameObject.AddComponent<CardsInfoController>();
        panel.OnPanelActivate.AddPersistentListener(info, "Refresh");
        // KingsNest is the first card shown, the same type the preview defaults to.
        info.CurrentlyDisplayed = Card.Type.KingsNest;
        info.CardCounter = SceneKit.Text("CardCounter", panel);
        info.DescriptionContent = SceneKit.Obj("DescriptionContent", panel, typeof(RectTransform));
        info.CardDescription = SceneKit.Text("CardDescription", info.DescriptionContent.transform);
        // The description starts hidden; the Description button's DescriptionToggle switches it.
        info.DescriptionContent.SetActive(false);
        info.CardFlash = Flash("CardFlash", panel);
        info.CardPreview = MakeCardPreview(panel);
        // The preview hides itself at Awake; the panel shows it once the card is set.
        panel.OnPanelActivate.AddPersistentListener(info.CardPreview, "Activate");

        Btn("CardPrev", panel, info, "CardPrev");
        Btn("CardNext", panel, info, "CardNext");
        Btn("Description", panel, info, "DescriptionToggle");
        Back(panel, main);
        return panel;
    }

    /// <summary>A world-space card: its face sprite and the avatar layout with title, rule and points.</summary>
    static CardPreview MakeCardPreview(Component parent)
    {
        // The texts are TextMeshPro rather than TextMeshProUGUI, matching a card shown in world
        // space.
        CardPreview preview = SceneKit.Make<CardPreview>("CardPreview", parent);
        preview.DefaultCardType = Card.Type.KingsNest;
        preview.CardSprite = SceneKit.Sprite("CardFace", preview);

        CardAvatarLayout layout = SceneKit.Make<CardAvatarLayout>("CardLayout", preview);
        layout.title = SceneKit.Make<TextMeshPro>("CardTitle", layout).gameObject;
        // Only the title gets a Localize component; rule and points have none here.
        layout.title.AddComponent<Localize>();
        layout.rule = SceneKit.Make<TextMeshPro>("CardRule", layout).gameObject;
        layout.points = SceneKit.Make<TextMeshPro>("CardPoints", layout).gameObject;
        layout.ruleBackground = SceneKit.Sprite("RuleBackground", layout).gameObject;
        layout.pointsBackground = SceneKit.Sprite("PointsBackground", layout).gameObject;
        layout.rulePositionScore = SceneKit.Obj("RulePositionScore", layout).transform;
        layout.rulePositionNoScore = SceneKit.Obj("RulePositionNoScore", layout).transform;
        // Suit and no-suit cards share one rule width limit, CardAvatarLayout.RuleTextWidthMax.
        layout.ruleWidthMaxSuit = CardAvatarLayout.RuleTextWidthMax;
        layout.ruleWidthMaxNoSuit = CardAvatarLayout.RuleTextWidthMax;
        preview.CardAvatarLayout = layout;
        return preview;
    }
}

/// <summary>
/// On a shop tile: adds the item id to the names of its buttons and texts (BuyPortrait1, SelectFrame2...), so each
/// item's buttons can be clicked by name.
/// </summary>
public class ShopTileNames : MonoBehaviour
{
    /// <summary>
    /// Runs at Start, not Awake: Awake happens during Instantiate, before the controller calls Init
    /// on the new tile.
    /// </summary>
    void Start()
    {
        ProfileListener tile = GetComponent<ProfileListener>();
        // item is read by reflection as a non-public instance field of the tile's runtime type; if
        // no such field is found, GetField returns null and the read throws.
        ProfileItem item = (ProfileItem)tile.GetType().GetField("item", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile);
        // Passing true includes inactive children, such as a hidden lock text, and the tile root
        // itself, which has neither component and keeps its name. Example: item id 2 turns
        // BuyFrame into BuyFrame2 and FramePrice into FramePrice2.
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (t.GetComponent<Button>() != null || t.GetComponent<TextMeshProUGUI>() != null)
            {
                t.name += item.Id;
            }
        }
    }
}

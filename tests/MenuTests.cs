/*
 * Checks the menus outside a match (settings, shop, profile view, encyclopedia and quit) through
 * the same GameHost commands and screen text, reading the active profile from ProfilesManager and
 * the saved profile through GameSaveManager. Earn reaches Profile's non-public GoldEarn by
 * reflection, so gold can be given without playing; SoundVolume and Flashing read an AudioSource's
 * volume and a flash image's alpha. Match plays one whole easy game so the profile view has stats
 * and quests to show. Tests given a folder start a second time from it to see what was kept.
 */
using System;
using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Read afresh each time, so it always follows the profile that is currently active.
    /// </summary>
    static Profile Player { get { return ProfilesManager.Instance.ActivePlayerProfile; } }

    static GameHost NewProfile(string folder = null) { return Play.Start(folder).Run("type Ann", "click Continue"); }

    /// <summary>Gold the way quests pay it: Profile's own GoldEarn.</summary>
    static void Earn(int gold)
    {
        // If GoldEarn is renamed or its parameters change, GetMethod returns null and the call
        // fails; the gold goes in as a single boxed int argument.
        typeof(Profile).GetMethod("GoldEarn", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Player, new object[] { gold });
    }

    static float SoundVolume(string sfx)
    {
        // Single throws unless exactly one AudioSource on the AudioManager holds a clip of that
        // name.
        return AudioManager.Instance.GetComponents<AudioSource>().Single(a => a.clip.name == sfx).volume;
    }

    /// <summary>
    /// Any alpha above zero counts as flashing.
    /// </summary>
    static bool Flashing(string name) { return GameHost.Find<FlashImage>(name).Image.color.a > 0; }

    [Fact]
    public void SettingsAreKeptAndReadBackAfterARestartAndTheVolumesFollowTheSliders()
    {
        string folder = Play.NewFolder();
        // A SoundLevel of 4 becomes a volume of 0.4 and a MusicLevel of 0.3 stays 0.3;
        // LanguageNext from English gives Polish.
        NewProfile(folder).Run("click Settings", "slider SoundLevel 4", "slider MusicLevel 0.3",
            "toggle AIMovesSwitch", "toggle TutorialSwitch", "click LanguageNext", "click Back");
        Assert.Equal(0.4f, SoundVolume("Tick"));
        Assert.Equal(0.3f, AudioManager.Instance.Music.volume);
        Assert.Equal("Polish", LocalizationManager.CurrentLanguage);

        // Starting again on the same folder must read every setting back.
        Play.Start(folder).Run("click Settings");
        Assert.Contains("sliders: SoundLevel=4 MusicLevel=0.3", GameHost.Screen());
        Assert.Contains("switches: AIMovesSwitch=off TutorialSwitch=off", GameHost.Screen());
        Assert.Contains("Language=\"Polish\"", GameHost.Screen());
        Assert.Equal(0.3f, AudioManager.Instance.Music.volume);
        // The level is checked on a different clip, Click, so it holds for every sound, not only
        // for Tick.
        Assert.Equal(0.4f, SoundVolume("Click"));
    }

    [Fact]
    public void WithTheTutorialSwitchedOffQuickPlayGoesStraightToTheDifficulty()
    {
        // Switching the tutorial off skips the offer; switching it back on brings the offer back.
        GameHost host = NewProfile().Run("click Settings", "toggle TutorialSwitch", "click Back", "click QuickPlay");
        Assert.Contains("panels: Difficulty", GameHost.Screen());

        host.Run("click Back", "click Settings", "toggle TutorialSwitch", "click Back", "click QuickPlay");
        Assert.Contains("panels: TutorialOffer", GameHost.Screen());
    }

    [Fact]
    public void AnItemIsBoughtWithGoldThenSelectedAndTheAvatarFlashes()
    {
        GameHost host = NewProfile();
        // From 60 gold, portrait 1 leaves 35 and frame 1 then leaves 10, so each costs 25.
        Earn(60);
        host.Run("click Shop", "click BuyPortrait1");
        Assert.Equal(35, Player.Gold);
        Assert.Contains("Gold=\"35\"", GameHost.Screen());
        Assert.Equal(ProfileItemStatus.Owned, Player.PortraitStatus(ProfilesManager.Instance.Portraits.Item(1)));
        // Buying alone does not flash; only selecting does.
        Assert.False(Flashing("PortraitFlash"));

        host.Run("click SelectPortrait1");
        Assert.True(Flashing("PortraitFlash"));
        host.Run("click BuyFrame1", "click SelectFrame1");
        Assert.True(Flashing("FrameFlash"));
        Assert.Equal(10, Player.Gold);

        // Read returns true when the saved profile is found, here the first one, p_0; it must hold
        // the selected portrait and frame.
        Assert.True(GameSaveManager.Read(out ProfileData saved, "__SavedProfiles", "p_0"));
        Assert.Equal(1, saved.PortraitId);
        Assert.Equal(1, saved.FrameId);
    }

    [Fact]
    public void APurchaseIsRefusedWhenTheGoldIsShortAndOnlyAnOwnedOtherItemCanBeSelected()
    {
        GameHost host = NewProfile();
        // 30 gold is short for portrait 2, so its Buy button is not interactable and the click
        // changes nothing.
        Earn(30);
        host.Run("click Shop", "click BuyPortrait2");
        Assert.False(GameHost.Find<Button>("BuyPortrait2").interactable);
        Assert.Equal(30, Player.Gold);

        // The profile refuses too, when the tile's Buy is reached anyway.
        GameHost.Find<Button>("BuyPortrait2").GetComponentInParent<InventoryPortraitPanel>().Buy();
        // Calling Buy on the tiles directly still leaves the gold at 30 and both items only
        // Unlocked.
        GameHost.Find<Button>("BuyFrame2").GetComponentInParent<InventoryFramePanel>().Buy();
        Assert.Equal(30, Player.Gold);
        Assert.Equal(ProfileItemStatus.Unlocked, Player.PortraitStatus(ProfilesManager.Instance.Portraits.Item(2)));
        Assert.Equal(ProfileItemStatus.Unlocked, Player.FrameStatus(ProfilesManager.Instance.Frames.Item(2)));

        // Selecting an item not owned, or the one already selected, changes and flashes nothing.
        GameHost.Find<Button>("SelectPortrait2").GetComponentInParent<InventoryPortraitPanel>().Select();
        // Portrait 0 is the one already selected, so clicking it changes and flashes nothing, and
        // the save keeps 0.
        host.Run("click SelectPortrait0");
        Assert.False(Flashing("PortraitFlash"));
        Assert.True(GameSaveManager.Read(out ProfileData saved, "__SavedProfiles", "p_0"));
        Assert.Equal(0, saved.PortraitId);
    }

    [Fact]
    public void ALockedItemHasNoBuyButtonUntilItsLevelUnlocksIt()
    {
        GameHost host = NewProfile();
        Earn(100);
        host.Run("click Shop");
        // Execute throws ArgumentException because a locked tile has no BuyPortrait3 button to
        // click.
        Assert.Throws<ArgumentException>(() => host.Execute("click BuyPortrait3"));
        Assert.Contains("PortraitLocked3=", GameHost.Screen());
        Assert.Contains("[SelectPortrait3 (disabled)]", GameHost.Screen());

        // 100 XP reaches level 1 and unlocks portrait 3; buying it takes 40 of the 100 gold,
        // leaving 60.
        Player.XpEarn(100);
        host.Run("click BuyPortrait3");
        Assert.Equal(ProfileItemStatus.Owned, Player.PortraitStatus(ProfilesManager.Instance.Portraits.Item(3)));
        Assert.DoesNotContain("PortraitLocked3=", GameHost.Screen());
        Assert.Equal(60, Player.Gold);
    }

    [Fact]
    public void TheProfileViewShowsNickTitleGoldXpNextTitleQuestsAndWinStats()
    {
        GameHost host = NewProfile();
        // After the match and 130 XP, the view shows 30 of the 150 to the next title and a bar of
        // 30/150 = 0.2; StatsEasy shows wins over games, 0 of 1.
        Match(host);
        Player.XpEarn(130);
        Earn(20);
        host.Run("click Profile");

        string screen = GameHost.Screen();
        Assert.Contains("Nick=\"Ann\" Title=\"Titles/TITLE_01\" Xp=\"<sprite name=xp>30 / 150\" ProfileGoldText=\"20\" TitleNext=\"Titles/TITLE_02\"", screen);
        Assert.Contains("StatsEasy=\"0 / 1\" StatsMedium=\"0 / 0\" StatsHard=\"0 / 0\"", screen);
        Assert.Contains("sliders: XpBar=0.2 ", screen);
        // Splitting on the quest prefix gives one piece more than it has matches, so 2 means two
        // quests are listed.
        Assert.Equal(2, screen.Split("QuestDescription=\"Quests/").Length - 1);
        Assert.DoesNotContain("NoQuest", screen);
    }

    /// <summary>A match against the easy AI, the leftmost card played each turn.</summary>
    static void Match(GameHost host)
    {
        // Each turn waits 22 seconds, the fifth 25, for the AI's reply and the end of the round;
        // the clicks at the end lead from the summaries back to the menu.
        host.Run("click QuickPlay", "click TutorialReject", "click Easy", "wait 8");
        for (int round = 0; round < 3; round++)
        {
            for (int turn = 0; turn < 5; turn++)
            {
                host.Run("drag 1", "wait 1", "click Confirm", turn < 4 ? "wait 22" : "wait 25");
            }
            host.Run("click RoundContinue");
            if (round < 2)
            {
                host.Run("wait 1", "tap 560 540", "click ConfirmSelection", "wait 2", "tap 760 540", "click ConfirmSelection", "wait 12");
            }
        }
        host.Run("wait 2", "click GameContinue", "wait 2", "click QuestsContinue", "click QuestsContinue");
    }

    [Fact]
    public void TheEncyclopediaShowsTheNextCardAndTogglesItsDescription()
    {
        GameHost host = NewProfile().Run("click Cards", "click CardNext");
        // One CardNext from the first card gives card 2 of 18, AncientDivide, and the preview
        // flashes.
        Assert.Contains("CardCounter=\"2 / 18\"", GameHost.Screen());
        Assert.Equal(Card.Type.AncientDivide, GameHost.Find<CardPreview>("CardPreview").CurrentPreviewCardType);
        Assert.True(Flashing("CardFlash"));

        // Each click of Description shows or hides the description.
        host.Run("click Description");
        Assert.Contains("CardDescription=\"Cards/AncientDivide_Description\"", GameHost.Screen());
        host.Run("click Description");
        Assert.DoesNotContain("CardDescription", GameHost.Screen());
    }

    [Fact]
    public void LanguagesAndCardsWrapAroundBothWays()
    {
        GameHost host = NewProfile().Run("click Settings", "click LanguagePrev");
        // LanguagePrev from English wraps round to Russian, and LanguageNext returns to English.
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        host.Run("click LanguageNext");
        Assert.Equal("English", LocalizationManager.CurrentLanguage);

        host.Run("click Back", "click Cards", "click CardPrev");
        // CardPrev from the first card wraps to the 18th, SapphirePort, and CardNext from there
        // back to the first, KingsNest.
        Assert.Contains("CardCounter=\"18 / 18\"", GameHost.Screen());
        Assert.Equal(Card.Type.SapphirePort, GameHost.Find<CardPreview>("CardPreview").CurrentPreviewCardType);
        host.Run("click CardNext");
        Assert.Equal(Card.Type.KingsNest, GameHost.Find<CardPreview>("CardPreview").CurrentPreviewCardType);
    }

    [Fact]
    public void QuitInTheMenuEndsTheApp()
    {
        GameHost host = NewProfile();
        // Execute returns false for Quit, and the quit request is recorded in
        // Application.QuitRequested.
        Assert.False(host.Execute("click Quit"));
        Assert.True(Application.QuitRequested);
    }
}

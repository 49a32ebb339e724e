/*
 * Follows a profile's progress through whole matches: XP, levels and titles, unlocked portraits,
 * quests, achievements and win stats. Match plays an easy game up to the last round summary,
 * answering the tutorial offer if it appears, and can call afterRound while each round's
 * notifications are on screen; ToQuests goes on from there to the quests summary. Each test relies
 * on its seed for a known outcome, such as a win or a draw. The last test fires QuestTester's
 * rules directly on a live match to see which quest slot each event moves.
 */
using System;
using System.IO;
using System.Linq;
using EasyMobile;
using Xunit;

public class ProgressionTests
{
    static Profile Player { get { return ProfilesManager.Instance.ActivePlayerProfile; } }
    static string Screen { get { return GameHost.Screen(); } }

    static GameHost NewProfile(int seed = 1, string folder = null) { return Play.Start(folder, seed).Run("type Ann", "click Continue"); }

    /// <summary>
    /// A match against the easy AI to its last round summary, the leftmost card played each turn, the first card kept
    /// and the second discarded; afterRound looks in while the notifications of the round end show.
    /// </summary>
    static GameHost Match(GameHost host, Action<int> afterRound = null)
    {
        host.Run("click QuickPlay");
        // The tutorial offer appears only on a profile that has neither rejected nor finished the
        // tutorial; when it is absent, "show" takes its place as a step that clicks nothing.
        host.Run(Screen.Contains("[TutorialReject]") ? "click TutorialReject" : "show", "click Easy", "wait 8");
        for (int round = 0; round < 3; round++)
        {
            for (int turn = 0; turn < 5; turn++)
            {
                // Each turn waits 22 seconds, the fifth only 21, so afterRound runs while the
                // round-end notifications still show.
                host.Run("drag 1", "wait 1", "click Confirm", turn < 4 ? "wait 22" : "wait 21");
            }
            afterRound?.Invoke(round);
            host.Run("wait 4");
            if (round < 2)
            {
                // The last round skips this, leaving the host on the final round summary; callers
                // go on with RoundContinue.
                host.Run("click RoundContinue", "wait 1", "tap 560 540", "click ConfirmSelection", "wait 2", "tap 760 540", "click ConfirmSelection", "wait 12");
            }
        }
        return host;
    }

    /// <summary>From the last round summary through the game summary (and its XP step) to the quests summary.</summary>
    static GameHost ToQuests(GameHost host)
    {
        // GameContinue is clicked twice, first on the game summary and then on its XP step.
        return host.Run("click RoundContinue", "wait 2", "click GameContinue", "wait 3", "click GameContinue", "wait 2");
    }

    [Fact]
    public void AWinEarnsTheOpponentsXpRewardWithTheNewLevelTitleAndUnlockedPortrait()
    {
        GameHost host = NewProfile(2);
        // 60 XP plus the 50 for this win gives 110: level 1, whose 100 threshold leaves 10 of the
        // 150 to the next one.
        Player.XpEarn(60);
        Match(host).Run("click RoundContinue", "wait 2");
        // The summary shows the winner's title from before this match's XP, still TITLE_00.
        Assert.Contains("WinnerNick=\"Ann\" WinnerTitle=\"Titles/TITLE_00\"", Screen);

        host.Run("click GameContinue");
        // Reaching level 1 unlocks portrait 3, which the next screen announces.
        Assert.Contains("Unlocked=\"UI/UI_PORTRAIT_UNLOCKED\"", Screen);
        Assert.Equal(ProfileItemStatus.Unlocked, Player.PortraitStatus(ProfilesManager.Instance.Portraits.Item(3)));
        host.Run("wait 3");
        Assert.Contains("XpCurrent=\"<sprite name=xp>10 / 150\" XpEarned=\"<sprite name=xp>+50\" ProgressTitle=\"Titles/TITLE_01\" LevelUp=", Screen);
        Assert.Equal(110, Player.Xp);
        Assert.Equal(1, Player.Level);

        host.Run("click GameContinue", "wait 2");
        // Below the top level no max-level message appears before the quests.
        Assert.DoesNotContain("MaxLevelCongrats", Screen);
        Assert.Contains("[QuestsContinue]", Screen);
    }

    [Fact]
    public void ADrawEarnsTheDrawRewardAndReachingTheTopLevelShowsTheMaxLevelMessage()
    {
        GameHost host = NewProfile(25);
        // 3175 XP plus the 25 for a draw makes 3200, the top threshold: level 9, TITLE_09 and the
        // GodKing achievement.
        Player.XpEarn(3175);
        Match(host).Run("click RoundContinue", "wait 2");
        Assert.Contains("DrawText=", Screen);

        host.Run("click GameContinue", "wait 3");
        Assert.Contains("XpEarned=\"<sprite name=xp>+25\" ProgressTitle=\"Titles/TITLE_09\" LevelUp=", Screen);
        Assert.True(Player.IsLevelMax);
        Assert.Contains("GodKing", GameServices.UnlockedAchievements);

        host.Run("click GameContinue", "wait 2");
        // At the top level one more screen, the max-level message, comes before the quests.
        Assert.Contains("MaxLevelCongrats=\"UI/UI_SUMMARY_LEVEL_MAX\"", Screen);
        host.Run("click GameContinue", "wait 2");
        Assert.Contains("[QuestsContinue]", Screen);
    }

    /// <summary>
    /// Seed 6: the first match hands out the first quests (score 60 in a game, 100 points in total); the second moves
    /// both, saving the profile as it goes, finishes the first; its gold is paid and a new quest takes its slot.
    /// </summary>
    [Fact]
    public void AQuestMovesDuringAMatchShowsInTheQuestsSummaryAndIsPaidAndReplaced()
    {
        GameHost host = ToQuests(Match(NewProfile(6)));
        // After the first match both slots are still empty, so NoQuest appears twice; the next
        // click hands out the two quests.
        Assert.Equal(2, Screen.Split("NoQuest=").Length - 1);
        host.Run("click QuestsContinue");
        Assert.Contains("QuestDescription=\"Quests/QUEST_S_002_0\" QuestProgressText=\"0 / 60\"", Screen);
        Assert.Contains("QuestDescription=\"Quests/QUEST_G_006_0\" QuestProgressText=\"0 / 100\"", Screen);

        host.Run("click QuestsContinue");
        // Slot 1 holds the gathering quest, and the check after each round shows the saved profile
        // already has its current progress.
        QuestSlot gather = Player.QuestSlots[1];
        Match(host, round =>
        {
            Assert.True(gather.IsProgress);
            Assert.True(GameSaveManager.Read(out ProfileData saved, "__SavedProfiles", "p_0"));
            Assert.Equal(gather.Progress, saved.QuestsData.Slots[1].Progress);
        });
        ToQuests(host);
        // The 60 quest is complete and shows its 50 coin reward; the 100 quest has gathered 68.
        Assert.Contains("QuestProgressText=\"60 / 60\" QuestReward=\"<sprite name=coin>50\"", Screen);
        Assert.Contains("QuestProgressText=\"68 / 100\"", Screen);

        host.Run("click QuestsContinue");
        // The reward is paid on continuing, and slot 0 gets a new 20-point quest while the 68
        // carries over in slot 1.
        Assert.Equal(50, Player.Gold);
        Assert.Contains("QuestDescription=\"Quests/QUEST_S_001_0\" QuestProgressText=\"0 / 20\"", Screen);
        Assert.Contains("QuestDescription=\"Quests/QUEST_G_006_0\" QuestProgressText=\"68 / 100\"", Screen);
        host.Run("click QuestsContinue");
        Assert.Contains("panels: MainMenu", Screen);
    }

    [Fact]
    public void AnAchievementIsNotifiedKeptInTheHistoryAndListedByTheAchievementsButton()
    {
        GameHost host = Match(NewProfile(2), round =>
        {
            // round 2: Sky Pillars scores 10 or more
            Assert.Equal(round == 1, NotificationsController.Instance.GetComponentsInChildren<AchievementDisplay>().Any());
        });
        // The achievement is unlocked in the game services during the match and later shows in the
        // profile's history as its only entry.
        Assert.Contains("ChampionOfSkyPillars", GameServices.UnlockedAchievements);

        ToQuests(host).Run("click QuestsContinue", "click QuestsContinue", "wait 3", "click Profile");
        Assert.Contains("AchievementTitle=\"Achievements/ChampionOfSkyPillars_Title\" AchievementDescription=\"Achievements/ChampionOfSkyPillars_Earned\"", Screen);
        Assert.Single(AchievementHistory.Instance.AchievementsHistoryList.GetComponentsInChildren<AchievementDisplay>());

        // The Achievements button writes its list to the console, so Console.Out is redirected to
        // capture it and restored in finally even if Run throws.
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            host.Run("click Back", "click Achievements");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("Achievements unlocked: ChampionOfSkyPillars", printed.ToString().Trim());
    }

    [Fact]
    public void WinStatsPerOpponentShowOnTheProfileViewAndAreKept()
    {
        string folder = Play.NewFolder();
        // The two QuestsContinue clicks pass the quests summary and return to the menu before the
        // profile opens.
        ToQuests(Match(NewProfile(2, folder))).Run("click QuestsContinue", "click QuestsContinue", "click Profile");
        Assert.Contains("StatsEasy=\"1 / 1\" StatsMedium=\"0 / 0\" StatsHard=\"0 / 0\"", Screen);
        // One win out of one game fills the Easy bar to 1.
        Assert.Contains("StatsEasyBar=1 ", Screen);

        // A restart on the same folder still shows the stats.
        Play.Start(folder).Run("click Profile");
        Assert.Contains("StatsEasy=\"1 / 1\"", Screen);
    }

    /// <summary>Titles/levels: 0, 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200 XP.</summary>
    [Theory]
    [InlineData(99, 0, "99 / 100")]
    [InlineData(100, 1, "0 / 150")]
    [InlineData(3199, 8, "699 / 700")]
    [InlineData(3200, 9, "0 / 0")]
    public void TheLevelAndTitleFollowTheXpThresholds(int xp, int level, string progress)
    {
        // Each row is worked: 99 XP is level 0 with 99 of 100; 3199 is level 8, 699 of the 700
        // between 2500 and 3200; 3200 is the top, shown as 0 / 0.
        Play.Start().Run("type Ann", "click Continue");
        Player.XpEarn(xp);
        Assert.Equal(level, Player.Level);
        // The title term is built from the single-digit level, so level 8 expects TITLE_08.
        Assert.Equal("Titles/TITLE_0" + level, Player.TitleTerm);
        Assert.Equal(level == 9, Player.IsLevelMax);
        Assert.Equal("<sprite name=xp>" + progress, ProfilesManager.Instance.Titles.LevelProgressionTextGenerate(xp));
    }

    /// <summary>QuestTester's rules, fired on a match in progress for a slot given a quest (level 0) by its pool and id.</summary>
    [Fact]
    public void QuestRulesMoveOnlyTheQuestOfTheirPoolAndIdForAQuestingProfileAgainstAnOpponentThatAllowsIt()
    {
        NewProfile().Run("click QuickPlay", "click TutorialReject", "click Easy", "wait 8");
        PlayerController me = GameplayController.Instance.PlayerMain, ai = GameplayController.Instance.Opponent;
        QuestSlot single = Player.QuestSlots[0], gather = Player.QuestSlots[1];
        // moved assigns the quest at level 0 to the slot, fires the event and returns the slot's
        // progress; the assertions show each call starting from 0.
        Func<QuestSlot, int, Action, int> moved = (slot, id, fire) => { slot.Assign(id, 0); fire(); return slot.Progress; };
        // played reports one new card of the given type as played by Ann against the AI's profile.
        Func<Card.Type, Action> played = type => () => QuestTester.OnCardPlayed(me, ai.profile, new Card(type));

        // Gather 0 counts every card; 1 to 5 the cards of Palace, Library, Garden, Temple, Stronghold.
        Card.Type[] bySuit = { Card.Type.KingsNest, Card.Type.TheManaWell, Card.Type.GodsBaths, Card.Type.SkyPillars, Card.Type.EyeOfTheNorth };
        // bySuit[id % 5] is the next suit's card, so for id 5 it is KingsNest, and the gather
        // quest stays at 0.
        Assert.Equal(1, moved(gather, 0, played(Card.Type.SkyPillars)));
        for (int id = 1; id <= 5; id++)
        {
            Assert.Equal(1, moved(gather, id, played(bySuit[id - 1])));
            Assert.Equal(0, moved(gather, id, played(bySuit[id % 5])));
        }

        // Round end: Single 1 needs 20 in the round, Gather 6 adds the round's points.
        me.Data.ScoreForRound[0] = 19;
        // 19 points in the round miss Single 1's 20 but still add 19 to Gather 6; at 20, Single 1
        // reaches 20.
        Assert.Equal(0, moved(single, 1, () => QuestTester.OnRoundEnded(me, ai.profile, 0)));
        Assert.Equal(19, moved(gather, 6, () => QuestTester.OnRoundEnded(me, ai.profile, 0)));
        me.Data.ScoreForRound[0] = 20;
        Assert.Equal(20, moved(single, 1, () => QuestTester.OnRoundEnded(me, ai.profile, 0)));

        // Game end: Single 0 and Gather 7 count a win, Single 2 needs 60 in the game.
        me.Data.ScoreForRound[1] = 20;
        // Rounds of 20, 20 and 19 make 59, under Single 2's 60 even on a win; with the third round
        // at 20 it reaches 60 even on a loss.
        me.Data.ScoreForRound[2] = 19;
        Assert.Equal(0, moved(single, 2, () => QuestTester.OnGameEnded(me, ai.profile, true)));
        // Single 0 and Gather 7 move by one only when the game is won.
        Assert.Equal(0, moved(single, 0, () => QuestTester.OnGameEnded(me, ai.profile, false)));
        Assert.Equal(0, moved(gather, 7, () => QuestTester.OnGameEnded(me, ai.profile, false)));
        Assert.Equal(1, moved(single, 0, () => QuestTester.OnGameEnded(me, ai.profile, true)));
        Assert.Equal(1, moved(gather, 7, () => QuestTester.OnGameEnded(me, ai.profile, true)));
        me.Data.ScoreForRound[2] = 20;
        Assert.Equal(60, moved(single, 2, () => QuestTester.OnGameEnded(me, ai.profile, false)));

        // Nothing moves against the guest, nor for the AI, which has no quests (and no slots to look at).
        Assert.Equal(0, moved(gather, 0, () => QuestTester.OnCardPlayed(me, ProfilesManager.Instance.GuestProfile, new Card(Card.Type.SkyPillars))));
        // Against the guest the gather quest stays at 0; the call for the AI as player passes only
        // if it completes without throwing.
        QuestTester.OnCardPlayed(ai, Player, new Card(Card.Type.SkyPillars));
    }
}

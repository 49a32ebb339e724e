/*
 * Drives whole matches through a scripted GameHost, fed text commands such as click, drag, tap,
 * hold and wait, and checks the results through GameplayController.Instance and the text of
 * GameHost.Screen. Every test starts from Menu, which creates the profile Ann and reaches the main
 * menu. Main and Other read the two PlayerControllers of the running match, and Built lists the
 * card types standing built in one country. Choose and SummaryToMenu hold the steps the match
 * tests share: the pick between rounds and the way from the final summary back to the menu. The
 * waits give timed steps, such as the opponent's reply, time to finish, so the commands' order and
 * lengths are part of what each assertion depends on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// A later Play.Start given the same folder reads back what this run saved, which the
    /// tutorial-offer test relies on; the seed is passed straight to Play.Start, and each theory
    /// row picks one for the outcome it expects.
    /// </summary>
    static GameHost Menu(string folder = null, int seed = 1)
    {
        return Play.Start(folder, seed).Run("type Ann", "click Continue");
    }

    /// <summary>
    /// These are read afresh on every access because GameplayController.Instance holds the players
    /// only while a match runs; Main is Ann's side and Other is the AI or the guest.
    /// </summary>
    static PlayerController Main { get { return GameplayController.Instance.PlayerMain; } }
    static PlayerController Other { get { return GameplayController.Instance.Opponent; } }
    static string Screen { get { return GameHost.Screen(); } }

    /// <summary>
    /// Country 0 is the main player's (a card Main plays shows up in Built(0)) and country 1 the
    /// opponent's; the array follows the buildings' order, so the tests check membership, not
    /// position.
    /// </summary>
    static Card.Type[] Built(int country)
    {
        return GameplayController.Instance.Countries[country].Buildings.Where(b => b.IsBuilt).Select(b => b.CardType).ToArray();
    }

    /// <summary>
    /// Comparing by type lets Assert.Equal match two hands element by element, in order, without
    /// depending on card instances.
    /// </summary>
    static Card.Type[] Types(IEnumerable<Card> cards) { return cards.Select(c => c.type).ToArray(); }

    /// <summary>Relic then discard: the first and the second card offered, each confirmed.</summary>
    static void Choose(GameHost host)
    {
        // The tap coordinates hit the first and the second offered card; the 2 second wait lets
        // the discard choice appear after the relic is confirmed.
        host.Run("tap 560 540", "click ConfirmSelection", "wait 2", "tap 760 540", "click ConfirmSelection");
    }

    /// <summary>The game summary shows the winner by the totals, or the draw; the continue buttons lead to the menu.</summary>
    static void SummaryToMenu(GameHost host)
    {
        // Equal totals expect the draw text; otherwise the winner's nick must appear, so 40
        // against 35 expects Main's nick.
        int mine = Main.GetScoreTotal(), theirs = Other.GetScoreTotal();
        Assert.Contains(mine == theirs ? "DrawText=" : "WinnerNick=\"" + (mine > theirs ? Main : Other).profile.Nick + "\"", Screen);
        // The number of screens between the game summary and the menu varies, so whichever
        // continue button is shown is clicked, at most five times; the assertion after the loop
        // fails if the menu was never reached.
        for (int i = 0; i < 5 && !Screen.Contains("panels: MainMenu"); i++)
        {
            host.Run("click " + (Screen.Contains("[GameContinue]") ? "GameContinue" : "QuestsContinue"), "wait 3");
        }
        Assert.Contains("panels: MainMenu", Screen);
    }

    [Fact]
    public void QuickPlayOffersTheTutorialUntilItIsRejectedThenOpensTheDifficultyChoice()
    {
        // A new folder is needed so that the rejection saved by the first start is what the second
        // start reads back.
        string folder = Play.NewFolder();
        GameHost host = Menu(folder).Run("click QuickPlay");
        Assert.Contains("panels: TutorialOffer", Screen);
        // Backing out of the offer and asking again shows it again; only TutorialReject moves on
        // to the difficulty choice.
        host.Run("click Back", "click QuickPlay", "click TutorialReject");
        Assert.Contains("panels: Difficulty", Screen);

        // A fresh start on the same folder goes straight to the difficulty, so the rejection was
        // stored with the profile.
        Play.Start(folder).Run("click QuickPlay");
        Assert.Contains("panels: Difficulty", Screen);
    }

    /// <summary>One difficulty a row: Easy with the AI's moves shown (the AI wins), Medium hidden (a draw), Hard hidden.</summary>
    [Theory]
    [InlineData("Easy", true, 1)]
    [InlineData("Medium", false, 18)]
    [InlineData("Hard", false, 1)]
    public void AWholeMatchAgainstTheAiEndsInTheSummaryAndTheMenu(string level, bool isShown, int seed)
    {
        GameHost host = Menu(null, seed);
        if (!isShown)
        {
            // Toggling AIMovesSwitch once from its starting state is what hides the AI's moves for
            // the Medium and Hard rows.
            host.Run("click Settings", "toggle AIMovesSwitch", "click Back");
        }
        host.Run("click QuickPlay", "click TutorialReject", "click " + level, "wait 7");
        // The AI's nick is a localization term built from the upper-cased level, so "Hard" expects
        // "Profiles/NICK_AI_HARD".
        Assert.Equal("Profiles/NICK_AI_" + level.ToUpper(), Other.profile.Nick);

        for (int round = 0; round < 3; round++)
        {
            Assert.Equal(5, GameHost.Hand().Count);
            // At each round's start every building already built in either country must be among
            // the relics the two players have kept.
            Assert.All(Built(0).Concat(Built(1)), t => Assert.Contains(t, Types(Main.Data.Relics.Concat(Other.Data.Relics))));
            for (int turn = 0; turn < 5; turn++)
            {
                // The card in hand slot 0 is remembered before the drag; drag numbers count from
                // 1, so "drag 1" plays slot 0 and "drag 2" slot 1.
                Card card = GameHost.Hand()[0].card;
                host.Run("drag 1", "wait 1");
                Assert.Contains(card.type, Built(0));
                Assert.Contains(card.type + "(left)", Screen);
                // Only the game's very first turn tries Undo: the card leaves the country and
                // returns to the hand, after which the second card is played instead and becomes
                // the one checked.
                if (round == 0 && turn == 0)
                {
                    host.Run("click Undo", "wait 1");
                    Assert.DoesNotContain(card.type, Built(0));
                    Assert.Contains(card, Main.Hand);
                    card = GameHost.Hand()[1].card;
                    host.Run("drag 2", "wait 1");
                }
                // Both are copied before Confirm, since the exchange changes them: the opponent's
                // hand minus its reply must arrive as Main's next hand, and the building count
                // shows whether the reply is already built.
                List<Card> passed = new List<Card>(Other.Hand);
                int built = Built(1).Length;
                host.Run("click Confirm");

                // Shown, the AI's hand comes face down and its card some seconds later; hidden, the card is there at once.
                Assert.Equal(isShown ? built : built + 1, Built(1).Length);
                // With moves shown, 8 seconds in, the face-down hand is on screen and the card
                // needs 12 seconds more; hidden, 3 seconds suffice and nothing is shown face down.
                host.Run("wait " + (isShown ? 8 : 3));
                Assert.Equal(isShown, Screen.Contains("(face down)"));
                host.Run("wait " + (isShown ? 12 : 0));

                // The opponent's reply is the last card on its table, built in country 1 and
                // labelled (right).
                Card reply = Other.Data.Table.Last();
                Assert.Contains(reply.type, Built(1));
                Assert.Contains(reply.type + "(right)", Screen);
                // The hand and score checks are skipped on the fifth turn, the round's last.
                if (turn < 4)
                {
                    // Types keeps order, so the passed hand must arrive in the same order with
                    // only the reply taken out.
                    Assert.Equal(Types(passed.Where(c => c != reply)), Types(Main.Hand));
                    // The trailing "<" ends the value in the screen text, so a score of 1 cannot
                    // match "MainPoints=\"12<".
                    Assert.Contains("MainPoints=\"" + Main.ScoreCurrent + "<", Screen);
                    Assert.Contains("OpponentPoints=\"" + Other.ScoreCurrent + "<", Screen);
                }
            }

            host.Run("wait 10");
            // After the round ends, the running score equals the score stored for this round; the
            // screen labels rounds from 1, so round 0 appears as Round1.
            Assert.Equal(Main.ScoreCurrent, Main.ScoreForRound[round]);
            Assert.Contains("RoundSummaryRound" + (round + 1) + "Main=\"" + Main.ScoreForRound[round] + "<", Screen);
            Assert.Contains("RoundSummaryOpponentTotal=\"" + Other.GetScoreTotal() + "<", Screen);
            host.Run("click RoundContinue", "wait 2");
            if (round < 2)
            {
                // The table is copied before the choice changes it, and the offer lists its cards
                // in table order.
                List<Card> table = new List<Card>(Main.Data.Table);
                Assert.Contains("choose: " + string.Join(" ", Types(table)), Screen);
                Choose(host);
                host.Run("wait 12");
                // Choose taps the first offered card first, so table[0] becomes the newest relic,
                // and the opponent also keeps one relic per finished round.
                Assert.Equal(table[0], Main.Data.Relics.Last());
                Assert.Equal(round + 1, Other.Data.Relics.Count);
                // The table without the kept and the discarded card, the first two, makes up the
                // first three cards of the next hand, in table order.
                Assert.Equal(Types(table.Skip(2)), Types(Main.Hand.Take(3)));
            }
        }
        SummaryToMenu(host);
    }

    [Fact]
    public void AHotSeatMatchLetsTheGuestPlayAndChooseOnTheSameScreen()
    {
        // HotSeat starts a match on one screen in which the opponent is the shared guest profile.
        GameHost host = Menu().Run("click HotSeat", "wait 7");
        Profile ann = Main.profile, guest = Other.profile;
        Assert.Equal(ProfilesManager.Instance.GuestProfile, guest);

        for (int round = 0; round < 3; round++)
        {
            for (int move = 0; move < 10; move++)
            {
                // The first screen line starting with "hand" names whose turn it is: Ann on even
                // moves, the guest on odd ones, so ten moves make five turns each.
                Assert.StartsWith("hand of " + (move % 2 == 0 ? ann : guest).Nick + ": ", Screen.Split('\n').First(l => l.StartsWith("hand")));
                host.Run("drag 1", "wait 1", "click Confirm", "wait 8");
            }
            host.Run("wait 10", "click RoundContinue", "wait 2");
            if (round < 2)
            {
                // Ann picks first; the ChooseRelic prompt that follows shows the guest picking on
                // the same screen, with the same Choose taps.
                Choose(host);
                host.Run("wait 3");
                Assert.Contains("ChooseRelic=", Screen);
                Choose(host);
                host.Run("wait 12");
                Assert.Equal(round + 1, Other.Data.Relics.Count);
            }
        }
        Assert.Equal(5, Other.Data.Table.Count);
        // The winner is read before SummaryToMenu leaves the match; a draw counts as no win for
        // Ann.
        bool annWon = Main.GetScoreTotal() > Other.GetScoreTotal();
        SummaryToMenu(host);
        // The match counts as one game for each profile against the other, kept per opponent by
        // Id.
        Assert.Equal(1, ann.GetStatsForOpponent(guest.Id).GamesPlayed);
        Assert.Equal(annWon ? 1 : 0, ann.GetStatsForOpponent(guest.Id).Wins);
        Assert.Equal(1, guest.GetStatsForOpponent(ann.Id).GamesPlayed);
    }

    [Fact]
    public void TheTutorialMatchEnforcesItsScriptAndIsOfferedNoMoreAfterwards()
    {
        GameHost host = Menu().Run("click QuickPlay", "click TutorialStart", "wait 7");
        // At the start only the first card, SkyPillars, is unlocked.
        Assert.Contains("hand of Ann: 1:SkyPillars 2:GoldenZiggurat (locked) 3:KingsNest (locked) 4:OldMansPass (locked) 5:Molehill (locked)", Screen);
        Assert.Contains("TutorialText=\"Tutorial/TUTORIAL_00A\"", Screen);

        // While a message shows, touches and Confirm do nothing; a tap closes it. A locked card cannot be dragged.
        host.Run("drag SkyPillars", "tap", "wait 1");
        // The tap closed the message, so the first SkyPillars drag had done nothing.
        Assert.DoesNotContain("TutorialText", Screen);
        host.Run("drag GoldenZiggurat");
        // Dragging a locked card builds nothing in Ann's country.
        Assert.Empty(Built(0));
        host.Run("drag SkyPillars", "wait 1", "click Confirm");
        // After Confirm a second message appears and Confirm is disabled until the tap closes it.
        Assert.Contains("TutorialText=\"Tutorial/TUTORIAL_00B\"", Screen);
        Assert.Contains("[Confirm (disabled)]", Screen);
        host.Run("tap", "wait 1", "click Confirm", "wait 20");

        // A new Tutorial gives the expected script: the third argument true asks for Ann's
        // enforced card, false for the opponent's.
        Tutorial script = new Tutorial();
        for (int round = 0; round < 3; round++)
        {
            // Round 0 begins at turn 1 because its first turn was played above.
            for (int turn = round == 0 ? 1 : 0; turn < 5; turn++)
            {
                Card.Type enforced = script.GetEnforcedCard(round, turn, true);
                Assert.Equal(enforced, GameHost.Hand().Single(c => !c.IsLocked).card.type);
                // The taps close any message before the drag and before Confirm; the checks around
                // this step show that the only unlocked card is the enforced one.
                host.Run("tap", "wait 1", "drag " + enforced, "wait 1", "tap", "wait 1", "click Confirm", "wait 20");
                Assert.Equal(script.GetEnforcedCard(round, turn, false), Other.Data.Table.Last().type);
            }
            host.Run("wait 10", "click RoundContinue", "wait 2", "tap", "wait 1");
            if (round < 2)
            {
                Card.Type relic = script.GetEnforcedRelic(round, true), discard = script.GetEnforcedDiscard(round, true);
                // Any table card other than the enforced relic is shown locked, and tapping it
                // does not bring up ConfirmSelection.
                Card.Type other = Main.Data.Table.First(c => c.type != relic).type;
                Assert.Contains(other + " (locked)", Screen);
                host.Run("tap " + other);
                Assert.DoesNotContain("[ConfirmSelection]", Screen);
                host.Run("tap " + relic, "click ConfirmSelection", "wait 2", "tap", "wait 1", "tap " + discard, "click ConfirmSelection", "wait 12");
                // Ann keeps the enforced relic, the opponent the script's relic, and the enforced
                // discard leaves Ann's hand.
                Assert.Equal(relic, Main.Data.Relics.Last().type);
                Assert.Equal(script.GetEnforcedRelic(round, false), Other.Data.Relics.Last().type);
                Assert.DoesNotContain(discard, Types(Main.Hand));
            }
        }
        SummaryToMenu(host);
        // Finishing the tutorial match switches the tutorial off in the settings, so QuickPlay
        // then skips the offer.
        Assert.False(AppController.Instance.Settings.current.isTutorialEnabled);
        host.Run("click QuickPlay");
        Assert.Contains("panels: Difficulty", Screen);
    }

    [Fact]
    public void DuringAMatchTheTooltipDetailsZoomAndSwipeShowWhileTheyAreAskedFor()
    {
        GameHost host = Menu().Run("click Settings", "toggle AIMovesSwitch", "click Back", "click QuickPlay", "click TutorialReject", "click Easy", "wait 7");

        // A held card stays held when a second finger lifts elsewhere.
        host.Run("hold " + GameHost.Hand()[0].card.type + " 0.5");
        // A LeanFinger passed straight to the lift handler stands for a second finger lifting; the
        // held card must stay picked.
        GameplayController.OnFingerUpGameplay(new Lean.Touch.LeanFinger());
        Assert.Equal(CardController.State.picked, GameHost.Hand()[0].state);
        host.Run("drag 1", "wait 1", "click Confirm", "wait 3");

        // The scoring tooltip: no round scores yet; any finger lift in the turn closes it.
        host.Run("click ScoreTooltip");
        // The tooltip names the Easy AI; no round line appears before a round has ended.
        Assert.Contains("TooltipOpponentNick=\"Profiles/NICK_AI_EASY\"", Screen);
        Assert.DoesNotContain("TooltipRound1", Screen);
        host.Run("tap");
        Assert.DoesNotContain("TooltipOpponentNick", Screen);

        // A held log entry shows its building's details and turns the map to its country, until the finger lifts.
        host.Run("hold 1800 860 1");
        // The hold at that point lands on the opponent's first log entry, so the details show its
        // first table card and the map turns to Country1, the opponent's.
        Assert.Contains("DetailsTitle=\"Cards/" + Other.Data.Table[0].type + "_Title\"", Screen);
        Assert.Contains("map: Country1 in view", Screen);
        host.Run("show");
        // Once the hold has ended, the details are gone from the next screen.
        Assert.DoesNotContain("DetailsTitle", Screen);

        // A swipe past a tenth of the width turns the map; a shorter one snaps back.
        host.Run("swipe 400");
        // From Country1 a 400 swipe turns to Country0, a 100 swipe back snaps back, and a 400
        // swipe back returns to Country1.
        Assert.Contains("map: Country0 in view", Screen);
        host.Run("swipe -100");
        Assert.Contains("map: Country0 in view", Screen);
        host.Run("swipe -400");
        Assert.Contains("map: Country1 in view", Screen);

        // The remaining four turns of the first round are played without checks.
        for (int turn = 1; turn < 5; turn++)
        {
            host.Run("drag 1", "wait 1", "click Confirm", "wait 3");
        }
        host.Run("wait 10", "click RoundContinue", "wait 2");

        // A held card to choose zooms; it shrinks back once the finger lifts.
        host.Run("hold 560 540 1");
        // The offered card under that point is the table's first; one second after the hold ends
        // it is no longer zoomed.
        Assert.Contains("choose: " + Main.Data.Table[0].type + " (zoomed)", Screen);
        host.Run("wait 1");
        Assert.DoesNotContain("(zoomed)", Screen);

        Choose(host);
        host.Run("wait 12", "click ScoreTooltip");
        // Once the first round has ended, the tooltip shows both players' round 1 scores.
        Assert.Contains("TooltipRound1Main=\"" + Main.ScoreForRound[0] + "<", Screen);
        Assert.Contains("TooltipRound1Opponent=\"" + Other.ScoreForRound[0] + "<", Screen);
    }
}

/*
 * Checks that a match left in progress can be resumed after the game restarts. Each test works in
 * its own folder and drives the host with scripted commands: type, click, drag, tap and wait. It
 * takes a State() snapshot, restarts with Play.Start on the same folder, clicks Resume and
 * compares the state again. PlayOn then plays the match out. Once the match is over, the "a_auto"
 * autosave in "__Saved" must be gone and no Resume button may be shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

public class ResumeTests
{
    [Fact]
    public void AMatchLeftInTheMiddleGoesOnAfterARestartWhereItStoppedAndIsPlayedToItsEnd()
    {
        string folder = Play.NewFolder();
        // A new profile reaches the main menu with no match played yet, so no Resume button
        // appears.
        GameHost host = Play.Start(folder).Run("type Ann", "click Continue");
        Assert.DoesNotContain("[Resume]", GameHost.Screen());
        // The first card is played and confirmed. The second is dragged but left unconfirmed, so
        // the snapshot catches a move that is still waiting for Confirm.
        host.Run("click QuickPlay", "click TutorialReject", "click Easy", "wait 8",
            "drag 1", "wait 1", "click Confirm", "wait 22", "drag 1", "wait 1");
        string before = State();

        host = Play.Start(folder);
        Assert.Contains("[Resume]", GameHost.Screen());
        host.Run("click Resume", "wait 1");

        // The card played before the restart is on the table, in the log and the score, and waits for Confirm.
        Assert.Equal(before, State());
        Assert.Contains("[Confirm] [Undo]", GameHost.Screen());
        // The stop condition is never true, so PlayOn runs until the gameplay object goes inactive
        // at the end of the match. After that the autosave must be deleted, and Resume must stay
        // hidden even after another restart.
        PlayOn(host, () => false);
        Assert.False(GameSaveManager.Exists("__Saved", "a_auto"));
        Assert.DoesNotContain("[Resume]", GameHost.Screen());
        Play.Start(folder);
        Assert.DoesNotContain("[Resume]", GameHost.Screen());
    }

    [Fact]
    public void LeftDuringTheSelectionItStartsAgainAndInRound2TheRelicsAndTheRound1ScoresComeBack()
    {
        string folder = Play.NewFolder();
        GameHost host = Play.Start(folder).Run("type Ann", "click Continue", "click HotSeat");
        // The hot-seat match is played until a "choose:" line appears, which marks the relic
        // selection.
        PlayOn(host, () => GameHost.Screen().Contains("choose:"));
        // The first offered relic is taken and confirmed. The player then holds one relic and the
        // screen moves on to ChooseDiscard.
        host.Run("tap " + Choose(), "click ConfirmSelection", "wait 2.5");
        Assert.Single(GameplayController.Instance.PlayerMain.Data.Relics);
        Assert.Contains("ChooseDiscard", GameHost.Screen());

        // The autosave holds the start of the selection: the relic is chosen anew.
        host = Play.Start(folder).Run("click Resume", "wait 1");
        Assert.Empty(GameplayController.Instance.PlayerMain.Data.Relics);
        Assert.Equal(5, GameplayController.Instance.PlayerMain.Data.Table.Count);
        Assert.Contains("ChooseRelic", GameHost.Screen());

        // Play goes on until Round is 1 with a full five-card hand and a log on screen. At that
        // point both chosen relics stand as built relic buildings.
        PlayOn(host, () => GameplayController.Instance.Round == 1 && GameHost.Hand().Count == 5 && GameHost.Screen().Contains("log:"));
        Assert.Equal(2, GameplayController.Instance.Countries.Sum(c => c.Buildings.Count(b => b.IsBuilt && b.IsRelic)));
        string before = State();

        host = Play.Start(folder).Run("click Resume", "wait 1");
        Assert.Equal(before, State());
        // After the resume, Round 1 shows on the HUD under the ROUND_2 label.
        Assert.Contains("RoundCounter=\"UI/UI_HUD_ROUND_2\"", GameHost.Screen());
        PlayOn(host, () => false);
        Assert.False(GameSaveManager.Exists("__Saved", "a_auto"));
    }

    [Fact]
    public void AnUndoneResumedMoveGoesBackToTheHandAndItsBuildingComesDown()
    {
        string folder = Play.NewFolder();
        // One card is dragged but not confirmed, and the game is then restarted.
        Play.Start(folder).Run("type Ann", "click Continue", "click HotSeat", "wait 8", "drag 1", "wait 1");
        // The type of the pending card is recorded so it can be found in the hand after Undo.
        Card.Type played = GameplayController.Instance.PlayerMain.Data.LastPlayed.type;

        Play.Start(folder).Run("click Resume", "wait 1", "click Undo", "wait 1");

        PlayerController main = GameplayController.Instance.PlayerMain;
        Assert.Null(main.Data.LastPlayed);
        Assert.Contains(main.Hand, c => c.type == played);
        // Countries is indexed by MapSide, so this checks that the main player's own country has
        // nothing built.
        Assert.DoesNotContain(GameplayController.Instance.Countries[main.MapSide].Buildings, b => b.IsBuilt);
        Assert.DoesNotContain("log:", GameHost.Screen());
    }

    /// <summary>
    /// What the issue asks to come back: both players' data (hand, table, relics, the card waiting for Confirm,
    /// round scores), the current scores, the buildings, the round and the active player, and the log rows.
    /// </summary>
    static string State()
    {
        // Each PlayerData is serialized as a whole through XmlSerializer, so a change in any
        // serialized field makes two snapshots differ.
        GameplayController gameplay = GameplayController.Instance;
        var state = new StringWriter();
        foreach (PlayerController player in new[] { gameplay.PlayerMain, gameplay.Opponent })
        {
            new XmlSerializer(typeof(PlayerData)).Serialize(state, player.Data);
            state.Write(" score " + player.ScoreCurrent);
        }
        foreach (CountryController country in gameplay.Countries)
        {
            state.Write(string.Join(" ", country.Buildings.Where(b => b.IsBuilt).Select(b => b.SlotId + ":" + b.CardType + (b.IsRelic ? "R" : ""))));
        }
        state.Write(" round " + gameplay.Round + " active " + gameplay.PlayerActive.MapSide + " log ");
        // With no log line on screen, the log part of the snapshot is empty.
        string log = GameHost.Screen().Split('\n').FirstOrDefault(l => l.StartsWith("log:")) ?? "";
        // The log tokens are sorted, so a different row order after the restart does not count as
        // a difference.
        state.Write(string.Join(" ", log.Split(' ').OrderBy(row => row)));
        return state.ToString();
    }

    static string Choose()
    {
        // Returns the second space-separated token of the "choose:" line. For "choose: A B" that
        // is "A", the first choice.
        return GameHost.Screen().Split('\n').First(l => l.StartsWith("choose:")).Split(' ')[1];
    }

    /// <summary>Plays on as a person would (leftmost card, Confirm, first card to choose, Continue) until stop or the menu.</summary>
    static void PlayOn(GameHost host, Func<bool> stop)
    {
        // The 3000-step cap keeps a match that never ends from hanging the test. The loop also
        // stops once the gameplay object is inactive.
        for (int i = 0; i < 3000 && GameplayController.Instance.gameObject.activeSelf && !stop(); i++)
        {
            string screen = GameHost.Screen();
            // When several buttons are shown, the one earliest in this list is clicked.
            string button = new[] { "Confirm", "ConfirmSelection", "RoundContinue", "GameContinue", "QuestsContinue" }
                .FirstOrDefault(b => screen.Contains("[" + b + "]"));
            if (button != null)
            {
                host.Run("click " + button, "wait 2");
            }
            else if (screen.Contains("choose:"))
            {
                host.Run("tap " + Choose());
            }
            else if (GameHost.Hand().Any(c => !c.IsLocked) && !GameplayController.Instance.PlayerActive.profile.IsAI)
            {
                host.Run("drag 1");
            }
            else
            {
                host.Run("wait 1");
            }
        }
        // Fails when the step cap ran out before stop was met or the match ended.
        Assert.True(stop() || !GameplayController.Instance.gameObject.activeSelf);
    }
}

/*
 * Whole matches are driven through GameHost's text command scripts (type, click, drag, tap, wait),
 * and the buildings are then checked two ways: in the game state (Countries' Buildings, IsBuilt,
 * IsRelic, DistanceSqr) and in the host's text printout, whose lines start with "buildings
 * <place>: ". The helpers build on each other: Match reaches a running match, Turns plays whole
 * turns, RoundEnd finishes round 1 and picks a relic and a discard, and Built and Shown read the
 * two views. Every test reads static state (GameplayController.Instance, GameHost.Find and
 * Screen), so it depends on the host it has just started. Timing-sensitive checks advance frames
 * themselves with Engine.Step and GameHost.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using Xunit;

public class BuildingTests
{
    static GameHost Match(string folder = null)
    {
        // Each string is one host command, run in order. Passing a folder lets a later
        // Play.Start(folder) resume the same saved state, as the restart test does.
        return Play.Start(folder).Run("type Ann", "click Continue", "click QuickPlay", "click TutorialReject", "click Easy", "wait 8");
    }

    /// <summary>The main player plays the first hand card and confirms; the AI then plays its card.</summary>
    static GameHost Turns(GameHost host, int turns)
    {
        for (int i = 0; i < turns; i++)
        {
            // The card is always the first in hand at the time of the drag, so each turn may play
            // a different card type.
            host.Run("drag 1", "wait 3", "click Confirm", "wait 25");
        }
        return host;
    }

    /// <summary>Round 1 played out; relic then discard chosen (the first cards offered): the wipe begins.</summary>
    static GameHost RoundEnd(GameHost host)
    {
        // Five turns take round 1 to its end here. Both selections use the first CardSelectable
        // found, and the second lookup runs after the first confirm, so it picks from the new
        // offer.
        Turns(host, 5).Run("click RoundContinue", "wait 3");
        host.Run("tap " + GameHost.Find<CardSelectable>(null).Card.type, "click ConfirmSelection", "wait 3");
        // There is no wait after the last confirm, so the wipe has only just begun when this
        // returns and callers can step the frames themselves.
        return host.Run("tap " + GameHost.Find<CardSelectable>(null).Card.type, "click ConfirmSelection");
    }

    static Building[] Built(int country)
    {
        // The country index matches the map side given to PlayerByMapSide and the
        // "Country0"/"Country1" printout lines.
        return GameplayController.Instance.Countries[country].Buildings.Where(b => b.IsBuilt).ToArray();
    }

    /// <summary>The printout's buildings of a country, e.g. "KingsNest(working,relic)".</summary>
    static string[] Shown(string place)
    {
        string line = GameHost.Screen().Split('\n').FirstOrDefault(l => l.StartsWith("buildings " + place + ": "));
        // For example, "buildings Country0: KingsNest(working)" gives ["KingsNest(working)"]. A
        // line with nothing after the colon is trimmed, split into just "buildings" and
        // "Country0:", and gives an empty array, as does a missing line.
        return line == null ? new string[0] : line.Trim().Split(' ').Skip(2).ToArray();
    }

    [Fact]
    public void APlayedCardBecomesABuildingOnItsPlayersCountry()
    {
        GameHost host = Match();
        // The type is read before the drag, because the drag takes the card out of the hand.
        Card.Type played = GameHost.Hand()[0].card.type;

        host.Run("drag 1");

        // The printout already shows the building after the drag alone, before Confirm, while the
        // opponent has nothing built yet.
        Assert.Equal(new[] { played.ToString() }, Shown("Country0"));
        Assert.Empty(Built(1));

        host.Run("wait 3", "click Confirm", "wait 25");
        // Single also asserts that the opponent has exactly one card after its first move.
        Card.Type opponents = GameplayController.Instance.PlayerByMapSide(1).GetTableWithRelicsCopy(false).Single().type;
        Assert.Equal(new[] { opponents.ToString() }, Shown("Country1"));
    }

    [Fact]
    public void AnUndoneMoveTakesItsBuildingDown()
    {
        GameHost host = Match().Run("drag 1", "wait 3", "click Undo", "wait 1");

        Assert.Empty(Built(0));

        // Playing a second card after the undo must put up exactly one building, so the undone one
        // has not stayed behind.
        host.Run("drag 2");
        Assert.Single(Built(0));
    }

    [Fact]
    public void WorkingBuildingsAndTheSuitsTheyScoreFromShowIt()
    {
        Turns(Match(), 5);

        int working = 0, lit = 0;
        for (int side = 0; side < 2; side++)
        {
            ScoreInfo score = GameplayController.Instance.PlayerByMapSide(side).scoreInfoCurrent;
            List<Building> built = Built(side).ToList();
            // A building is "linked" if FindLinkedBuildings returns it for some working building's
            // card type; null results are dropped before any lookup.
            var linked = built.Where(b => score.CardsWorking[(int)b.CardType])
                .SelectMany(b => Scoring.FindLinkedBuildings(b.CardType, built)).Where(b => b != null).ToList();
            string[] shown = Shown("Country" + side);
            foreach (Building b in built)
            {
                // Single assumes a country never holds two buildings of the same card type.
                string s = shown.Single(x => x.StartsWith(b.CardType.ToString()));
                Assert.Equal(score.CardsWorking[(int)b.CardType], s.Contains("working"));
                Assert.Equal(linked.Contains(b), s.Contains("suit-lit"));
            }
            working += built.Count(b => score.CardsWorking[(int)b.CardType]);
            lit += built.Count(b => linked.Contains(b));
        }
        // At least one working and one lit building must exist across both sides, so the loop
        // cannot pass without checking anything.
        Assert.True(working > 0 && lit > 0);
    }

    [Fact]
    public void AtTheEndOfARoundEveryBuildingButTheRelicsFallsNearestFirst()
    {
        RoundEnd(Match());
        var standing = Built(0).Concat(Built(1)).ToList();
        var fallen = new List<Building>();
        // Twenty seconds are stepped one frame at a time, and fallen records buildings in the
        // order they stop being built.
        for (float t = 0; t < 20; t += GameHost.Frame)
        {
            Engine.Step(GameHost.Frame);
            fallen.AddRange(standing.Where(b => !b.IsBuilt && !fallen.Contains(b)));
        }

        for (int side = 0; side < 2; side++)
        {
            Building relic = Assert.Single(Built(side));
            Assert.True(relic.IsRelic);
            Assert.EndsWith("relic)", Shown("Country" + side).Single());
            // Each country's fallen buildings are kept in fall order. Comparing them with a stable
            // sort by DistanceSqr requires non-decreasing distance, and ties pass.
            float[] order = fallen.Where(b => GameplayController.Instance.Countries[side].Buildings.Contains(b)).Select(b => b.DistanceSqr).ToArray();
            Assert.Equal(4, order.Length);
            Assert.Equal(order.OrderBy(d => d), order);
        }
    }

    [Fact]
    public void BuildingsAndRelicsComeBackInTheirSlotsAfterARestart()
    {
        string folder = Play.NewFolder();
        // The fresh folder keeps this save apart from other tests. After the wipe and the wait,
        // one more turn is played on top of the relics.
        Turns(RoundEnd(Match(folder)).Run("wait 20"), 1);
        string before = Slots();
        // There are four entries, "name:CardType" with ":relic" appended for relics, in country
        // then slot order, so a restart must also restore the order.
        Assert.Equal(4, before.Split(' ').Length);

        Play.Start(folder).Run("click Resume", "wait 1");
        Assert.Equal(before, Slots());
    }

    static string Slots()
    {
        return string.Join(" ", GameplayController.Instance.Countries.SelectMany(c => c.Buildings).Where(b => b.IsBuilt).Select(b => b.name + ":" + b.CardType + (b.IsRelic ? ":relic" : "")));
    }

    [Fact]
    public void TheBuildingDetailsFollowATouchedLogEntry()
    {
        Turns(Match(), 1);
        // The opponent's entry is the one that is not left-sided, and after one turn it has
        // exactly one building.
        LogEntryController entry = Object.FindObjectsOfType<LogEntryController>().Single(l => !l.isLeftSided);
        Building building = Built(1).Single();
        BuildingDetails details = GameplayController.Instance.Hud.buildingDetails;

        LeanTouch.SimulateDown(entry.transform.position);
        Engine.Run(1, GameHost.Frame);

        Assert.True(details.gameObject.activeSelf);
        Assert.Contains("DetailsTitle=\"Cards/" + building.CardType + "_Title\"", GameHost.Screen());
        // A precision of 0 compares after rounding to whole units.
        Assert.Equal(-1920, GameplayController.Instance.map.transform.position.x, 0);   // moved to the opponent's country
        Assert.Equal(building.tooltipPosition.position, details.transform.position);

        // Releasing the touch must hide the details within one frame.
        LeanTouch.SimulateUp();
        Engine.Step(GameHost.Frame);
        Assert.False(details.gameObject.activeSelf);
    }

    [Fact]
    public void TheSandboxSpawnsAndDemolishesItsBuildingsAndConfirmsItsCard()
    {
        GameHost host = new GameHost(1, Play.NewFolder());
        host.Start(Scenes.Sandbox);

        host.Run("click SpawnBuildings");
        // Spawning puts all eight up at once, while demolishing is gradual: after one wait some
        // but not all remain, and after two more none do.
        Assert.Equal(8, Shown("Sandbox").Length);

        host.Run("click DemolishBuildings", "wait 1");
        Assert.InRange(Shown("Sandbox").Length, 1, 7);
        host.Run("wait 2");
        Assert.Empty(Shown("Sandbox"));

        // The "\n" right after the name proves the line has no "(confirmed)" suffix yet.
        Assert.Contains("choose: BloodTearSpring\n", GameHost.Screen());
        host.Run("click SelectCard");
        Assert.Contains("choose: BloodTearSpring (confirmed)", GameHost.Screen());
        host.Run("wait 2");
        Assert.DoesNotContain("choose:", GameHost.Screen());
    }
}

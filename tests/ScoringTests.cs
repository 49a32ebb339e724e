using System.Collections.Generic;
using Xunit;
using C = Card.Type;

// Scoring.Instance() is shared with anything else that scores, so these run alone.
[CollectionDefinition("Scoring", DisableParallelization = true)]
public class ScoringCollection
{
}

[Collection("Scoring")]
public class ScoringTests
{
    static List<Card> T(params C[] types)
    {
        return new List<Card>(System.Array.ConvertAll(types, x => new Card(x)));
    }

    static ScoreInfo Score(List<Card> player, List<Card> opponent, int id = 0)
    {
        Scoring.Instance().Calculate(player, opponent);
        return Scoring.Instance().Info[id];
    }

    static void AssertCard(ScoreInfo info, C type, int score, bool working)
    {
        Assert.Equal(score, info.CardScores[(int)type]);
        Assert.Equal(working, info.CardsWorking[(int)type]);
    }

    [Fact]
    public void MajorityNeedsMoreOfTheSuitAndKingsNestWinsTies()
    {
        // Ancient Divide (7) wants the Stronghold majority: 2 against 1.
        var info = Score(T(C.AncientDivide, C.EyeOfTheNorth, C.JinnShackles, C.KingsNest), T(C.OldMansPass));
        AssertCard(info, C.AncientDivide, 7, true);
        Assert.False(info.CardsWorking[(int)C.KingsNest]);
        // 1 against 1: a tie scores nothing...
        AssertCard(Score(T(C.AncientDivide, C.EyeOfTheNorth), T(C.OldMansPass)), C.AncientDivide, 0, false);
        // ...unless King's Nest breaks it for its owner...
        info = Score(T(C.AncientDivide, C.EyeOfTheNorth, C.KingsNest), T(C.OldMansPass));
        AssertCard(info, C.AncientDivide, 7, true);
        Assert.True(info.CardsWorking[(int)C.KingsNest]);
        // ...and the opponent's King's Nest turns 2 against 1 into a tie.
        AssertCard(Score(T(C.AncientDivide, C.EyeOfTheNorth, C.JinnShackles), T(C.OldMansPass, C.KingsNest)), C.AncientDivide, 0, false);
        // The opponent's majority cards are scored from its side.
        AssertCard(Score(T(C.Vestibule), T(C.OldMansPass, C.TheManaWell), 1), C.OldMansPass, 7, true);
    }

    [Fact]
    public void MolehillNeedsMoreSingleSuits()
    {
        // Single suits Palace and Library (2) against Stronghold (1); the two Gardens are no single.
        var info = Score(T(C.Molehill, C.AncientDivide, C.CitadelOfTheProphets), T(C.GoldenZiggurat, C.GodsBaths, C.EyeOfTheNorth));
        AssertCard(info, C.Molehill, 8, true);
        AssertCard(Score(T(C.Molehill, C.AncientDivide, C.CitadelOfTheProphets), T(C.EyeOfTheNorth, C.Vestibule)), C.Molehill, 0, false);
        info = Score(T(C.Molehill, C.KingsNest, C.CitadelOfTheProphets), T(C.EyeOfTheNorth, C.Vestibule));
        AssertCard(info, C.Molehill, 8, true);
        Assert.True(info.CardsWorking[(int)C.KingsNest]);
    }

    [Fact]
    public void RoofOfTheWorldDoublesTheMostNumerousSuits()
    {
        // Libraries 2 -> 4, so Eternal Palace scores 3 * 4.
        var info = Score(T(C.RoofOfTheWorld, C.EternalPalace, C.CitadelOfTheProphets, C.GreatLibraryOfAhm), T());
        AssertCard(info, C.EternalPalace, 12, true);
        Assert.True(info.CardsWorking[(int)C.RoofOfTheWorld]);
        // Palaces and Temples tie at 2 and both double; Strongholds (1) stay.
        info = Score(T(C.RoofOfTheWorld, C.KingsNest, C.EternalPalace, C.Vestibule, C.SkyPillars, C.JinnShackles, C.GodsBaths), T());
        AssertCard(info, C.Vestibule, 12, true);
        AssertCard(info, C.JinnShackles, 12, true);
        AssertCard(info, C.GodsBaths, 3, true);
        // Molehill counts single suits before the doubling.
        info = Score(T(C.RoofOfTheWorld, C.Molehill, C.AncientDivide, C.CitadelOfTheProphets), T());
        AssertCard(info, C.Molehill, 8, true);
        // Nothing to double.
        info = Score(T(C.RoofOfTheWorld, C.Molehill), T(C.Vestibule));
        Assert.False(info.CardsWorking[(int)C.RoofOfTheWorld]);
    }

    [Fact]
    public void EyeOfTheNorthScoresEachEmptySuit()
    {
        // No Palace, Garden or Temple.
        AssertCard(Score(T(C.EyeOfTheNorth, C.JinnShackles, C.CitadelOfTheProphets), T()), C.EyeOfTheNorth, 9, true);
        AssertCard(Score(T(C.EyeOfTheNorth, C.KingsNest, C.CitadelOfTheProphets, C.GodsBaths, C.Vestibule), T()), C.EyeOfTheNorth, 0, false);
    }

    [Theory]
    [InlineData(C.EternalPalace, C.GreatLibraryOfAhm, C.TheManaWell, C.CitadelOfTheProphets)]
    [InlineData(C.CitadelOfTheProphets, C.GoldenZiggurat, C.GodsBaths, C.MazeOfTheDamned)]
    [InlineData(C.GodsBaths, C.EyeOfTheNorth, C.JinnShackles, C.OldMansPass)]
    [InlineData(C.JinnShackles, C.BloodTearSpring, C.SkyPillars, C.Vestibule)]
    [InlineData(C.Vestibule, C.KingsNest, C.AncientDivide, C.EternalPalace)]
    public void SuitMultiplierScoresThreePerBuildingOfItsSuit(C card, C a, C b, C c)
    {
        AssertCard(Score(T(card, a, b, c), T()), card, 9, true);
        AssertCard(Score(T(card, a), T()), card, 3, true);
    }

    [Fact]
    public void SetsScorePerCompleteSet()
    {
        // Sky Pillars: Library + Garden, two sets.
        var info = Score(T(C.SkyPillars, C.GreatLibraryOfAhm, C.TheManaWell, C.GoldenZiggurat, C.GodsBaths), T());
        AssertCard(info, C.SkyPillars, 10, true);
        AssertCard(info, C.TheManaWell, 0, false);
        // Mana Well: Palace + Stronghold + Temple, two sets.
        info = Score(T(C.TheManaWell, C.KingsNest, C.AncientDivide, C.EyeOfTheNorth, C.JinnShackles, C.BloodTearSpring, C.Vestibule, C.OldMansPass), T());
        AssertCard(info, C.TheManaWell, 18, true);
        AssertCard(Score(T(C.TheManaWell, C.KingsNest, C.AncientDivide, C.EyeOfTheNorth, C.JinnShackles, C.Vestibule, C.OldMansPass), T()), C.TheManaWell, 9, true);
        // Maze of the Damned: all five suits, or nothing.
        AssertCard(Score(T(C.MazeOfTheDamned, C.KingsNest, C.GreatLibraryOfAhm, C.EyeOfTheNorth, C.SkyPillars), T()), C.MazeOfTheDamned, 13, true);
        AssertCard(Score(T(C.MazeOfTheDamned, C.KingsNest, C.GreatLibraryOfAhm, C.EyeOfTheNorth), T()), C.MazeOfTheDamned, 0, false);
    }

    [Fact]
    public void SapphirePortNeedsTheHighestSingleCardScore()
    {
        // Vestibule 3 against 0.
        AssertCard(Score(T(C.SapphirePort, C.Vestibule, C.EternalPalace), T(C.JinnShackles)), C.SapphirePort, 8, true);
        // Vestibule 3 against Citadel 3.
        AssertCard(Score(T(C.SapphirePort, C.Vestibule, C.EternalPalace), T(C.CitadelOfTheProphets, C.GoldenZiggurat)), C.SapphirePort, 0, false);
        var info = Score(T(C.SapphirePort, C.Vestibule, C.KingsNest), T(C.CitadelOfTheProphets, C.GoldenZiggurat));
        AssertCard(info, C.SapphirePort, 8, true);
        Assert.True(info.CardsWorking[(int)C.KingsNest]);
        // From the opponent's side: 3 against 0.
        AssertCard(Score(T(C.JinnShackles), T(C.SapphirePort, C.Vestibule, C.EternalPalace), 1), C.SapphirePort, 8, true);
    }

    [Fact]
    public void CalculateSaysWhetherThePlayerLeads()
    {
        // Mana Well 18 + Ancient Divide 7 + Eye 3 (no Garden) + Jinn 6 + Vestibule 6 = 40.
        var table = T(C.TheManaWell, C.KingsNest, C.AncientDivide, C.EyeOfTheNorth, C.JinnShackles, C.BloodTearSpring, C.Vestibule);
        Assert.Equal(1, Scoring.Instance().Calculate(table, T(C.OldMansPass)));
        Assert.Equal(40, Scoring.Instance().Info[0].Total);
        Assert.Equal(0, Scoring.Instance().Info[1].Total);
        Assert.Equal(0, Scoring.Instance().Calculate(T(C.OldMansPass), table));
        Assert.Equal(40, Scoring.Instance().Info[1].Total);
        Assert.Equal(0, Scoring.Instance().Calculate(T(C.Vestibule, C.KingsNest), T(C.CitadelOfTheProphets, C.GodsBaths)));
    }

    [Fact]
    public void FreddiePlaysTheCardThatWinsAnsweringOrMovingFirst()
    {
        // The hands pass after this turn: Freddie gets King's Nest and the opponent the card he keeps.
        // Vestibule then scores 3 against 0; Ancient Divide has no Stronghold and scores 0 against 0.
        Assert.Equal(1, new Freddie().FindCardId(T(C.AncientDivide, C.Vestibule), T(), T(C.KingsNest), T()));
        // Moving first, every reply counts: after Old Man's Pass, the reply Vestibule passes him Ancient Divide,
        // whose Stronghold majority wins 7 to 0; after Gods Baths no reply lets him win.
        Assert.Equal(1, new Freddie().FindCardId(T(C.GodsBaths, C.OldMansPass), T(), T(C.Vestibule, C.AncientDivide), T()));
    }

    [Fact]
    public void FreddieKeepsRelicsByPriority()
    {
        var freddie = new Freddie();
        // King's Nest while two majority cards are in play.
        Assert.Equal(C.KingsNest, freddie.FindRelic(T(C.Vestibule, C.KingsNest, C.AncientDivide), T(), T(C.GreatLibraryOfAhm), T(), 0).type);
        // With King's Nest already kept: his majority card, else Sapphire Port.
        Assert.Equal(C.OldMansPass, freddie.FindRelic(T(C.Vestibule, C.OldMansPass, C.EyeOfTheNorth), T(C.KingsNest), T(), T(), 0).type);
        Assert.Equal(C.SapphirePort, freddie.FindRelic(T(C.Vestibule, C.SapphirePort), T(C.KingsNest), T(), T(), 0).type);
        Assert.Equal(C.MazeOfTheDamned, freddie.FindRelic(T(C.Vestibule, C.MazeOfTheDamned), T(), T(), T(), 1).type);
    }

    [Fact]
    public void FreddieDiscardsByPriority()
    {
        var freddie = new Freddie();
        // Maze of the Damned once the suits in play cannot complete it.
        Assert.Equal(C.MazeOfTheDamned, freddie.FindDiscard(T(C.Vestibule, C.MazeOfTheDamned), T(), T(), T(), 1).type);
        // Eternal Palace when the opponent keeps a Library as a relic.
        Assert.Equal(C.EternalPalace, freddie.FindDiscard(T(C.Vestibule, C.EternalPalace, C.GreatLibraryOfAhm), T(), T(), T(C.CitadelOfTheProphets), 1).type);
        // A majority card when the opponent holds King's Nest.
        Assert.Equal(C.OldMansPass, freddie.FindDiscard(T(C.Vestibule, C.OldMansPass), T(), T(C.KingsNest), T(), 0).type);
        Assert.Equal(C.RoofOfTheWorld, freddie.FindDiscard(T(C.Vestibule, C.RoofOfTheWorld), T(), T(), T(), 1).type);
        // A multiplier with none of its suit.
        Assert.Equal(C.CitadelOfTheProphets, freddie.FindDiscard(T(C.CitadelOfTheProphets, C.GreatLibraryOfAhm), T(), T(), T(), 0).type);
        Assert.Equal(C.MazeOfTheDamned, freddie.FindDiscard(T(C.MazeOfTheDamned, C.KingsNest), T(), T(), T(), 0).type);
    }
}

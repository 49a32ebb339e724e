/*
 * Scores two tables of cards against each other and reports whether the first side wins. Calculate
 * rebuilds the shared Info pair from the two card lists. It then runs the scoring phases in a
 * fixed order, finishing each phase for both sides before the next starts, because later phases
 * read the other side's counts and card scores. Each card check runs only when that card is
 * present, writes its CardScores entry and marks the card as working. SumTotal then totals each
 * side. FindLinkedBuildings and its helpers are static and separately pick the buildings a card
 * counts, by suit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scoring
{
    /// <summary>
    /// Index 0 holds the first table passed to Calculate and index 1 the second. Both are replaced
    /// on every Calculate call, so between calls they describe the last comparison.
    /// </summary>
    public ScoreInfo[] Info = new ScoreInfo[2];    
    private static Scoring _instance;
    
    /// <summary>
    /// The private constructor leaves Instance as the only way to get an object.
    /// </summary>
    private Scoring()
    {
    }

    /// <summary>
    /// Creates the single object on first use and returns the same one afterwards, so Info is
    /// shared by every caller.
    /// </summary>
    public static Scoring Instance()
    {
        if (_instance == null)
        {
            _instance = new Scoring();
        }

        return _instance;
    }

    public int Calculate(List<Card> playerTable, List<Card> opponentTable)
    {
        Info[0] = new ScoreInfo(playerTable);
        Info[1] = new ScoreInfo(opponentTable);

        // Phases run in this order for both sides: Molehill, then Roof of the World, then the
        // suit-count and majority cards, then Sapphire Port. Sapphire Port compares each side's
        // highest card score, so every other entry must be filled first.
        CalculateCardsScoringPhase1a(0);
        CalculateCardsScoringPhase1a(1);
        
        CalculateCardsScoringPhase1b(0);
        CalculateCardsScoringPhase1b(1);

        CalculateCardsScoringPhase2(0);
        CalculateCardsScoringPhase2(1);

        // Player 0 is settled first, so when player 1 is checked, player 0's highest score already
        // includes any Sapphire Port score just awarded.
        CalculateCardsScoringPhase3(0);
        CalculateCardsScoringPhase3(1);


        Info[0].SumTotal();
        Info[1].SumTotal();

        // Only a strictly higher first total returns 1; for example, totals 12 and 12 or 9 and 12
        // both return 0.
        if (Info[0].Total > Info[1].Total)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns the buildings whose suit a card counts. The single-suit cards take every building of
    /// their suit, and the set-based cards use the helpers below. Any other card type, such as
    /// Molehill, returns an empty list.
    /// </summary>
    public static List<Building> FindLinkedBuildings(Card.Type cardType, List<Building> existingBuildings)
    {
        List<Building> buildings = new List<Building>();
        switch (cardType)
        {
        case Card.Type.EternalPalace:
        case Card.Type.OldMansPass:
            buildings = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Library);
            break;
        case Card.Type.CitadelOfTheProphets:
        case Card.Type.BloodTearSpring:
            buildings = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Garden);
            break;
        case Card.Type.AncientDivide:
        case Card.Type.GodsBaths:
            buildings = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Stronghold);
            break;
        case Card.Type.GreatLibraryOfAhm:
        case Card.Type.JinnShackles:
            buildings = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Temple);
            break;        
        case Card.Type.GoldenZiggurat:
        case Card.Type.Vestibule:
            buildings = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Palace);
            break;
        case Card.Type.TheManaWell:
            buildings = FindLinkedBuildingsToTheManaWell(existingBuildings);
            break;
        case Card.Type.MazeOfTheDamned:
            buildings = FindLinkedBuildingsToTheMazeOfTheDamned(existingBuildings);
            break;        
        case Card.Type.SkyPillars:
            buildings = FindLinkedBuildingsToSkyPillars(existingBuildings);
            break;
        }
        return buildings;
    }

    // Matching sets of existing library and garden buildings.
    private static List<Building> FindLinkedBuildingsToSkyPillars(List<Building> existingBuildings)
    {
        List<Building> buildings = new List<Building>();
        List<Building> libraries = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Library);
        List<Building> gardens = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Garden);
        // Only complete library-garden pairs count. With 3 libraries and 1 garden, size is 1 and
        // the result is the first library followed by the garden, each in the order of
        // existingBuildings.
        int size = Mathf.Min(libraries.Count, gardens.Count);
        buildings = libraries.GetRange(0, size);
        buildings.AddRange(gardens.GetRange(0, size));
        return buildings;
    }

    // Matching sets of existing temple, palace and stronghold buildings.
    private static List<Building> FindLinkedBuildingsToTheManaWell(List<Building> existingBuildings)
    {
        List<Building> buildings = new List<Building>();
        List<Building> palaces = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Palace);
        List<Building> strongholds = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Stronghold);
        List<Building> temples = existingBuildings.FindAll(x => x.Suit.Suit == Card.Suit.Temple);
        // With 2 palaces, 3 strongholds and 1 temple, size is 1, so three buildings come back:
        // palaces first, then strongholds, then temples.
        int size = Mathf.Min(palaces.Count, Mathf.Min(strongholds.Count, temples.Count));        
        buildings = palaces.GetRange(0, size);
        buildings.AddRange(strongholds.GetRange(0, size));
        buildings.AddRange(temples.GetRange(0, size));
        return buildings;
    }

    // One building of each type of building.
    private static List<Building> FindLinkedBuildingsToTheMazeOfTheDamned(List<Building> existingBuildings)
    {
        // List.Find returns null when no building of a suit exists, so the list always has five
        // entries and some may be null.
        List<Building> buildings = new List<Building>()
        {
            existingBuildings.Find(x => x.Suit.Suit == Card.Suit.Palace),
            existingBuildings.Find(x => x.Suit.Suit == Card.Suit.Garden),
            existingBuildings.Find(x => x.Suit.Suit == Card.Suit.Stronghold),
            existingBuildings.Find(x => x.Suit.Suit == Card.Suit.Temple),
            existingBuildings.Find(x => x.Suit.Suit == Card.Suit.Library)
        };
        return buildings;
    }

    // Phase 1 - Affects other card values
    private void CalculateCardsScoringPhase1a(int playerId)
    {
        // otherId assumes exactly two sides, indexed 0 and 1.
        int otherId = 1 - playerId;

        // Molehill
        if (Info[playerId].Cards[(int)Card.Type.Molehill])       // Only check if the card exists in the player's deck.
        {
            // Molehill wins when the side's single-suit count plus its MajorityFactor is strictly
            // greater than the other side's sum; on a tie neither side gets it.
            int playerSingleSuits = Info[playerId].GetSingleSuitsNumber();
            int opponentSingleSuits = Info[otherId].GetSingleSuitsNumber();
            if (playerSingleSuits + Info[playerId].MajorityFactor > opponentSingleSuits + Info[otherId].MajorityFactor)
            {               
                if (Info[playerId].Cards[(int)Card.Type.KingsNest])    // Only check if the card exists in the player's deck.
                {
                    // Equal raw counts mean the win came only from a larger MajorityFactor. In
                    // that case King's Nest is also marked as working, but it gets no score here.
                    if (playerSingleSuits == opponentSingleSuits)
                    {
                        Info[playerId].cardMarkAsWorking(Card.Type.KingsNest);
                    }
                }
                Info[playerId].CardScores[(int)Card.Type.Molehill] = Card.GetScore(Card.Type.Molehill);
                Info[playerId].cardMarkAsWorking(Card.Type.Molehill);
            }
        }
    }

    private void CalculateCardsScoringPhase1b(int playerId)
    {
        // Roof of the World
        if (Info[playerId].Cards[(int)Card.Type.RoofOfTheWorld])       // Only check if the card exists in the player's deck.
        {
            // Only marks the card; this method sets no CardScores entry for Roof of the World.
            if (Info[playerId].DoubleMostNumerousSuits())
            {
                Info[playerId].cardMarkAsWorking(Card.Type.RoofOfTheWorld);
            }
        }
    }

    // Phase 2
    private void CalculateCardsScoringPhase2(int playerId)
    {
        // Eye of the north
        if (Info[playerId].Cards[(int)Card.Type.EyeOfTheNorth])        // Only check if the card exists in the player's deck.
        {
            // The you don’t have any building with a certain suit
            for (int i = 0; i < Card.suitsNumber; i++)
            {
                // Eye of the North adds its score once per suit with no buildings, so two empty
                // suits give twice the card score. It adds onto the entry of the ScoreInfo built
                // in this Calculate call.
                if (Info[playerId].SuitsNumbers[i] == 0)
                {
                    Info[playerId].CardScores[(int)Card.Type.EyeOfTheNorth] += Card.GetScore(Card.Type.EyeOfTheNorth);
                }
            }
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.EyeOfTheNorth);
        }

        // Sky Pillars
        if (Info[playerId].Cards[(int)Card.Type.SkyPillars])       // Only check if the card exists in the player's deck.
        {
            // Example: 3 libraries and 1 garden score the card value once.
            Info[playerId].CardScores[(int)Card.Type.SkyPillars] = Card.GetScore(Card.Type.SkyPillars) * Mathf.Min(Info[playerId].SuitsNumbers[(int)Card.Suit.Library], Info[playerId].SuitsNumbers[(int)Card.Suit.Garden]);
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.SkyPillars);
        }

        // Maze of the damned
        if (Info[playerId].Cards[(int)Card.Type.MazeOfTheDamned])        // Only check if the card exists in the player's deck.
        {
            // Maze of the Damned scores a flat value only when each of the five suits has at least
            // one building. Extra complete sets add nothing.
            if (Info[playerId].SuitsNumbers[(int)Card.Suit.Garden] > 0 && Info[playerId].SuitsNumbers[(int)Card.Suit.Library] > 0 && Info[playerId].SuitsNumbers[(int)Card.Suit.Palace] > 0 && Info[playerId].SuitsNumbers[(int)Card.Suit.Stronghold] > 0 && Info[playerId].SuitsNumbers[(int)Card.Suit.Temple] > 0)
            {
                Info[playerId].CardScores[(int)Card.Type.MazeOfTheDamned] = Card.GetScore(Card.Type.MazeOfTheDamned);
                Info[playerId].cardMarkAsWorking(Card.Type.MazeOfTheDamned);
            }
        }

        // The Mana well
        if (Info[playerId].Cards[(int)Card.Type.TheManaWell])        // Only check if the card exists in the player's deck.
        {
            int minSetup = Mathf.Min(Info[playerId].SuitsNumbers[(int)Card.Suit.Palace], Info[playerId].SuitsNumbers[(int)Card.Suit.Stronghold]);
            // The Mana Well scores per complete palace-stronghold-temple set. For example, 3
            // palaces, 2 strongholds and 4 temples give a minimum of 2, so twice the card score.
            Info[playerId].CardScores[(int)Card.Type.TheManaWell] = Card.GetScore(Card.Type.TheManaWell) * Mathf.Min(minSetup, Info[playerId].SuitsNumbers[(int)Card.Suit.Temple]);
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.TheManaWell);
        }

        // Eternal Palace
        if (Info[playerId].Cards[(int)Card.Type.EternalPalace])
        {
            // The single-suit cards here scale linearly: 4 libraries give Eternal Palace four
            // times its card score, and zero libraries give 0.
            Info[playerId].CardScores[(int)Card.Type.EternalPalace] = Card.GetScore(Card.Type.EternalPalace) * Info[playerId].SuitsNumbers[(int)Card.Suit.Library];
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.EternalPalace);
        }

        // Citadel of the prophets
        if (Info[playerId].Cards[(int)Card.Type.CitadelOfTheProphets])
        {
            Info[playerId].CardScores[(int)Card.Type.CitadelOfTheProphets] = Card.GetScore(Card.Type.CitadelOfTheProphets) * Info[playerId].SuitsNumbers[(int)Card.Suit.Garden];
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.CitadelOfTheProphets);
        }

        // Gods Bath
        if (Info[playerId].Cards[(int)Card.Type.GodsBaths])
        {
            Info[playerId].CardScores[(int)Card.Type.GodsBaths] = Card.GetScore(Card.Type.GodsBaths) * Info[playerId].SuitsNumbers[(int)Card.Suit.Stronghold];
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.GodsBaths);
        }

        // Jinn Shackles
        if (Info[playerId].Cards[(int)Card.Type.JinnShackles])
        {
            Info[playerId].CardScores[(int)Card.Type.JinnShackles] = Card.GetScore(Card.Type.JinnShackles) * Info[playerId].SuitsNumbers[(int)Card.Suit.Temple];
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.JinnShackles);
        }

        // Vestibule
        if (Info[playerId].Cards[(int)Card.Type.Vestibule])
        {
            Info[playerId].CardScores[(int)Card.Type.Vestibule] = Card.GetScore(Card.Type.Vestibule) * Info[playerId].SuitsNumbers[(int)Card.Suit.Palace];
            Info[playerId].cardMarkAsWorkingIfScoring(Card.Type.Vestibule);
        }

        // Most numerous
        if (Info[playerId].Cards[(int)Card.Type.AncientDivide] && MajorityTest(Card.Suit.Stronghold, playerId))
        {
            SuitTieTest(Card.Suit.Stronghold, playerId);
            Info[playerId].CardScores[(int)Card.Type.AncientDivide] = Card.GetScore(Card.Type.AncientDivide);
            Info[playerId].cardMarkAsWorking(Card.Type.AncientDivide);
        }
        if (Info[playerId].Cards[(int)Card.Type.GreatLibraryOfAhm] && MajorityTest(Card.Suit.Temple, playerId))
        {
            SuitTieTest(Card.Suit.Temple, playerId);
            Info[playerId].CardScores[(int)Card.Type.GreatLibraryOfAhm] = Card.GetScore(Card.Type.GreatLibraryOfAhm);
            Info[playerId].cardMarkAsWorking(Card.Type.GreatLibraryOfAhm);
        }
        if (Info[playerId].Cards[(int)Card.Type.GoldenZiggurat] && MajorityTest(Card.Suit.Palace, playerId))
        {
            SuitTieTest(Card.Suit.Palace, playerId);
            Info[playerId].CardScores[(int)Card.Type.GoldenZiggurat] = Card.GetScore(Card.Type.GoldenZiggurat);
            Info[playerId].cardMarkAsWorking(Card.Type.GoldenZiggurat);
        }
        if (Info[playerId].Cards[(int)Card.Type.OldMansPass] && MajorityTest(Card.Suit.Library, playerId))
        {
            SuitTieTest(Card.Suit.Library, playerId);
            Info[playerId].CardScores[(int)Card.Type.OldMansPass] = Card.GetScore(Card.Type.OldMansPass);
            Info[playerId].cardMarkAsWorking(Card.Type.OldMansPass);
        }
        if (Info[playerId].Cards[(int)Card.Type.BloodTearSpring] && MajorityTest(Card.Suit.Garden, playerId))
        {
            SuitTieTest(Card.Suit.Garden, playerId);
            Info[playerId].CardScores[(int)Card.Type.BloodTearSpring] = Card.GetScore(Card.Type.BloodTearSpring);
            Info[playerId].cardMarkAsWorking(Card.Type.BloodTearSpring);
        }
    }

    // Phase 3 - Affect each other
    // Sapphire port
    private void CalculateCardsScoringPhase3(int playerId)
    {
        int otherId = 1 - playerId;
        if (Info[playerId].Cards[(int)Card.Type.SapphirePort])       // Only check if the card exists in the player's deck.
        {
            // Mathf.Max over the whole CardScores array gives each side's single best card score,
            // including entries set earlier in this phase.
            int playerHighestCardScore = Mathf.Max(Info[playerId].CardScores);

            int otherHighestCardScore = Mathf.Max(Info[otherId].CardScores);

            if (playerHighestCardScore > otherHighestCardScore)
            {
                Info[playerId].CardScores[(int)Card.Type.SapphirePort] = Card.GetScore(Card.Type.SapphirePort);
                Info[playerId].cardMarkAsWorking(Card.Type.SapphirePort);
            }
            else if (playerHighestCardScore == otherHighestCardScore && Info[playerId].Cards[(int)Card.Type.KingsNest])
            {
                Info[playerId].cardMarkAsWorking(Card.Type.KingsNest);
                Info[playerId].CardScores[(int)Card.Type.SapphirePort] = Card.GetScore(Card.Type.SapphirePort);
                Info[playerId].cardMarkAsWorking(Card.Type.SapphirePort);
            }
        }
    }

    /// <summary>
    /// Marks King's Nest when this side holds it, has at least one building of the suit, and the
    /// two raw counts are equal. It is called only after MajorityTest passed, so a marked tie means
    /// MajorityFactor decided the majority.
    /// </summary>
    private void SuitTieTest(Card.Suit suit, int playerId)
    {
        if (Info[playerId].Cards[(int)Card.Type.KingsNest])    // Only check if the card exists in the player's deck.
        {
            int otherId = 1 - playerId;
            if (Info[playerId].SuitsNumbers[(int)suit] > 0)
            {
                if (Info[playerId].SuitsNumbers[(int)suit] == Info[otherId].SuitsNumbers[(int)suit])
                {
                    Info[playerId].cardMarkAsWorking(Card.Type.KingsNest);
                }
            }
        }
    }

    private bool MajorityTest(Card.Suit suit, int playerId)
    {
        int otherId = 1 - playerId;
        // Requires at least one building of the suit and a strictly greater count once each side's
        // MajorityFactor is added; 3 against 3 with equal factors fails.
        return (Info[playerId].SuitsNumbers[(int)suit] > 0
        && Info[playerId].SuitsNumbers[(int)suit] + Info[playerId].MajorityFactor > Info[otherId].SuitsNumbers[(int)suit] + Info[otherId].MajorityFactor);
    }
}

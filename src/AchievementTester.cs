/*
 * Game code calls four static entry points: on card play, at round end, at game end and on
 * promotion. Each one gathers copies of the player's table and scores, then runs the matching
 * checks. Every check that holds passes its fixed id to Achieve, which unlocks through
 * AchievementsConfig. The checks keep no state between calls, so repeat unlocks are filtered later
 * by each AchievementInfo's own notified flag.
 */
using EasyMobile;
using System.Collections.Generic;

/// <summary>
/// Checks achievement conditions at game events and unlocks them by id. Every entry point returns
/// early when the player's profile may not earn achievements or the opponent disables them.
/// A condition that keeps holding calls Unlock again at each event.
/// </summary>
public class AchievementTester
{
    public static void OnCardPlayed(PlayerController player, Profile opponentProfile)
    {
        if (!player.profile.IsAchievementPossible || !opponentProfile.IsAchievementAgainstThisPlayerEnabled)
            return;
        
        // This single copy of the table without relics is the only input to every card-played
        // check.
        List<Card> tableWithoutRelics = player.GetTableWithoutRelicsCopy();

        // Each Master check needs its key card and exactly three cards of its suit. For example,
        // AncientDivide plus three Stronghold cards unlocks 11, but a fourth Stronghold card stops
        // it.
        MasterOfSword(tableWithoutRelics);
        MasterOfScience(tableWithoutRelics);
        MasterOfSpirit(tableWithoutRelics);
        MasterOfCourt(tableWithoutRelics);
        MasterOfLife(tableWithoutRelics);

        // Each GrandMaster check needs the Master's key card, suit and count plus one more card.
        // So whenever 16 unlocks, 11 unlocks in the same call.
        GrandMasterOfSword(tableWithoutRelics);
        GrandMasterOfScience(tableWithoutRelics);
        GrandMasterOfSpirit(tableWithoutRelics);
        GrandMasterOfCourt(tableWithoutRelics);
        GrandMasterOfLife(tableWithoutRelics);

        OvertakeTheEra(tableWithoutRelics);
        EnormousOvertake(tableWithoutRelics);
    }

    public static void OnRoundEnded(int round, Scoring scoring, PlayerController player, PlayerController opponent, int playerMainId, int opponentId)
    {
        if (!player.profile.IsAchievementPossible || !opponent.profile.IsAchievementAgainstThisPlayerEnabled)
            return;

        // The copy with relics feeds AllHandsOnDeck, Collectionist and PrioritizedGoal, while
        // ChampionOf uses the copy without relics.
        List<Card> tableWithRelics = player.GetTableWithRelicsCopy();
        List<Card> tableWithoutRelics = player.GetTableWithoutRelicsCopy();
        // CardScores in this ScoreInfo is indexed by the integer value of Card.Type.
        ScoreInfo playerScoreInfo = scoring.Info[playerMainId];

        AllHandsOnDeck(round, tableWithRelics, playerScoreInfo);

        // These three checks read ScoreForRound for rounds 0 through the given round index.
        OneZero(round, player, opponent);
        TwoZero(round, player, opponent);
        ThreeZero(round, player, opponent);

        Collectionist(tableWithRelics, playerScoreInfo);
        PrioritizedGoal(tableWithRelics, playerScoreInfo);

        // Each row gives the id, the card and the minimum score that card must reach. For example,
        // MazeOfTheDamned needs at least 26 to unlock 27.
        ChampionOf(25, tableWithoutRelics, playerScoreInfo, Card.Type.SkyPillars,     10);
        ChampionOf(26, tableWithoutRelics, playerScoreInfo, Card.Type.TheManaWell,    18);
        ChampionOf(27, tableWithoutRelics, playerScoreInfo, Card.Type.MazeOfTheDamned,26);
        ChampionOf(28, tableWithoutRelics, playerScoreInfo, Card.Type.EternalPalace,  18);
        ChampionOf(29, tableWithoutRelics, playerScoreInfo, Card.Type.CitadelOfTheProphets,18);
        ChampionOf(30, tableWithoutRelics, playerScoreInfo, Card.Type.Vestibule,      18);
        ChampionOf(31, tableWithoutRelics, playerScoreInfo, Card.Type.JinnShackles,   18);
    }

    public static void OnGameEnded(PlayerController player, PlayerController opponent)
    {
        if (!player.profile.IsAchievementPossible || !opponent.profile.IsAchievementAgainstThisPlayerEnabled)
            return;

        // Totals are summed over round indices 0 to 2, so ScoreForRound must hold at least three
        // entries for both players.
        int pointsTotal = player.Data.ScoreForRound[0] + player.Data.ScoreForRound[1] + player.Data.ScoreForRound[2];
        int opponentPoints = opponent.Data.ScoreForRound[0] + opponent.Data.ScoreForRound[1] + opponent.Data.ScoreForRound[2];

        OverOneHundered(pointsTotal);
        InTheLastMoment(player, opponent, pointsTotal, opponentPoints);
        Domination(player, opponent);
        DoubleDouble(pointsTotal, opponentPoints);
        TripleDouble(pointsTotal, opponentPoints);
        Quadruple(pointsTotal, opponentPoints);
    }

    public static void OnPromote(Profile profile)
    {
        // Only a Profile is passed in, so only the profile's own flag is checked here.
        if (!profile.IsAchievementPossible)
            return;

        GodKing(profile);
    }

    #region Core

    /// <summary>
    /// AchievementsConfig.Unlock looks the id up with First, so an id missing from its list throws
    /// there.
    /// </summary>
    private static void Achieve(int achievementId)
    {
        AchievementsConfig.Instance.Unlock(achievementId);
    }
    #endregion


    #region Util

    /// <summary>
    /// Cards are classified by Card.GetSuit on their type, and an empty list gives 0.
    /// </summary>
    static int CountSuits(List<Card> cards, Card.Suit suit)
    {
        int count = 0;
        foreach (Card card in cards)
        {
            if (Card.GetSuit(card.type) == suit)
                count++;
        }
        return count;
    }

    static bool IsCardThere(List<Card> cards, Card.Type cardType)
    {
        // Find returns null when nothing matches, so this is false for an absent type or an empty
        // list.
        return (cards.Find(x => x.type == cardType) != null);
    }
    #endregion


    #region Achievements
    
    static void MasterOfSword(List<Card> table)
    {
        int Id = 11;
        if (IsCardThere(table, Card.Type.AncientDivide))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Stronghold) == 3) Achieve(Id);
        }
    }

    static void MasterOfScience(List<Card> table)
    {
        int Id = 12;
        if (IsCardThere(table, Card.Type.OldMansPass))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Library) == 3) Achieve(Id);
        }
    }

    static void MasterOfSpirit(List<Card> table)
    {
        int Id = 13;
        if (IsCardThere(table, Card.Type.GreatLibraryOfAhm))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Temple) == 3) Achieve(Id);
        }
    }

    static void MasterOfCourt(List<Card> table)
    {
        int Id = 14;
        if (IsCardThere(table, Card.Type.GoldenZiggurat))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Palace) == 3) Achieve(Id);
        }
    }

    static void MasterOfLife(List<Card> table)
    {
        int Id = 15;
        if (IsCardThere(table, Card.Type.BloodTearSpring))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Garden) == 3) Achieve(Id);
        }
    }

    static void GrandMasterOfSword(List<Card> table)
    {
        int Id = 16;
        if (IsCardThere(table, Card.Type.AncientDivide) && IsCardThere(table, Card.Type.GodsBaths))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Stronghold) == 3) Achieve(Id);
        }
    }

    static void GrandMasterOfScience(List<Card> table)
    {
        int Id = 17;
        if (IsCardThere(table, Card.Type.OldMansPass) && IsCardThere(table, Card.Type.EternalPalace))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Library) == 3) Achieve(Id);
        }
    }

    static void GrandMasterOfSpirit(List<Card> table)
    {
        int Id = 18;
        if (IsCardThere(table, Card.Type.GreatLibraryOfAhm) && IsCardThere(table, Card.Type.JinnShackles))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Temple) == 3) Achieve(Id);
        }
    }

    static void GrandMasterOfCourt(List<Card> table)
    {
        int Id = 19;
        if (IsCardThere(table, Card.Type.GoldenZiggurat) && IsCardThere(table, Card.Type.Vestibule))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Palace) == 3) Achieve(Id);
        }
    }

    static void GrandMasterOfLife(List<Card> table)
    {
        int Id = 20;
        if (IsCardThere(table, Card.Type.BloodTearSpring) && IsCardThere(table, Card.Type.CitadelOfTheProphets))
        {
            // If there are 3 cards of the same suit
            if (CountSuits(table, Card.Suit.Garden) == 3) Achieve(Id);
        }
    }

    static void OvertakeTheEra(List<Card> table)
    {
        int Id = 23;
        if (IsCardThere(table, Card.Type.RoofOfTheWorld))
        {
            bool IsThereQuartet = false;
            // Walks the suit indices 0 to suitsNumber-1, cast to Card.Suit, and stops at the first
            // suit with exactly three cards.
            for (int i = 0; i < Card.suitsNumber; i++)
            {
                if (CountSuits(table, (Card.Suit)i) == 3)
                {
                    IsThereQuartet = true;
                    break;
                }
            }
            if (IsThereQuartet) Achieve(Id);
        }        
    }

    static void EnormousOvertake(List<Card> table)
    {
        int Id = 24;
        if (IsCardThere(table, Card.Type.RoofOfTheWorld))
        {
            // Suits with exactly three cards are counted. For example, three Stronghold and three
            // Garden cards give 2, which unlocks 24. Because the check runs after each suit and
            // then breaks, Achieve is called at most once.
            int QuartetCount = 0;
            for (int i = 0; i < Card.suitsNumber; i++)
            {
                if (CountSuits(table, (Card.Suit)i) == 3) QuartetCount++;

                if(QuartetCount >= 2)
                {
                    Achieve(Id);
                    break;
                }
            }
        }
    }

    static void AllHandsOnDeck(int round, List<Card> tableWithRelics, ScoreInfo scoreInfo)
    {
        int Id = 0;
        // Round is a zero-based index, so this runs only for the third round, index 2.
        if (round < 2) return; // Cannot possibly have 10 cards before third round ends

        bool IsAchieved = true;
        // Every card on the table with relics must have a nonzero score for its type. An empty
        // table never clears the flag, so it unlocks.
        foreach (Card card in tableWithRelics)
        {
            if (scoreInfo.CardScores[(int)card.type] == 0)
            {
                IsAchieved = false;
                break;
            }
        }
        if (IsAchieved) Achieve(Id);
    }

    static void OneZero(int round, PlayerController player, PlayerController opponent)
    {
        int Id = 8;
        // Only the current round is compared here.
        if (player.Data.ScoreForRound[round] > 0 && opponent.Data.ScoreForRound[round] == 0)
        {
            Achieve(Id);
        }
    }

    static void TwoZero(int round, PlayerController player, PlayerController opponent)
    {
        int Id = 9;
        int Counter = 0;
        // Counts the rounds from 0 to round inclusive in which the player scored and the opponent
        // scored nothing. With player scores 5,3,0 and opponent scores 0,0,4 at round 2, the count
        // is 2, so 9 unlocks. The count must be exactly 2, so three such rounds do not unlock 9.
        for (int i = 0; i <= round; i++)
        {
            if (player.Data.ScoreForRound[i] > 0 && opponent.Data.ScoreForRound[i] == 0)
                Counter++;
        }
        if (Counter == 2) Achieve(Id);
    }

    static void ThreeZero(int round, PlayerController player, PlayerController opponent)
    {
        int Id = 10;
        int Counter = 0;
        for (int i = 0; i <= round; i++)
        {
            if (player.Data.ScoreForRound[i] > 0 && opponent.Data.ScoreForRound[i] == 0)
                Counter++;
        }
        // Three counted rounds are only possible at round index 2, where every round qualifies.
        if (Counter == 3) Achieve(Id);
    }

    static void Collectionist(List<Card> tableWithRelics, ScoreInfo scoreInfo)
    {
        int Id = 21;
        // All three cards must be on the table, counting relics, and each must have scored more
        // than zero.
        if (IsCardThere(tableWithRelics, Card.Type.SkyPillars)
            && IsCardThere(tableWithRelics, Card.Type.TheManaWell)
            && IsCardThere(tableWithRelics, Card.Type.MazeOfTheDamned))
        {
            if(scoreInfo.CardScores[(int)Card.Type.SkyPillars] > 0
                && scoreInfo.CardScores[(int)Card.Type.TheManaWell] > 0
                && scoreInfo.CardScores[(int)Card.Type.MazeOfTheDamned] > 0)
            {
                Achieve(Id);
            }
        }
    }

    static void PrioritizedGoal(List<Card> tableWithRelics, ScoreInfo scoreInfo)
    {
        int Id = 22;
        // EyeOfTheNorth must be on the table and score 9 or more.
        if (IsCardThere(tableWithRelics, Card.Type.EyeOfTheNorth)
            && scoreInfo.CardScores[(int)Card.Type.EyeOfTheNorth] >= 9)
        {
            Achieve(Id);
        }
    }

    static void ChampionOf(int achievementId, List<Card> tableWithoutRelics, ScoreInfo scoreInfo, Card.Type cardType, int requiredPoints)
    {
        // The card must be on the table without relics, and its score in CardScores must meet
        // requiredPoints, compared inclusively.
        if (IsCardThere(tableWithoutRelics, cardType))
        {
            if(scoreInfo.CardScores[(int)cardType] >= requiredPoints)
            {
                Achieve(achievementId);
            }
        }
    }

    static void OverOneHundered(int playerScoreTotal)
    {
        int Id = 1;
        // The total must be strictly over 100, so a total of exactly 100 does not unlock.
        if (playerScoreTotal > 100) Achieve(Id);
    }

    static void InTheLastMoment(PlayerController player, PlayerController opponent, int playerScoreTotal, int opponentScoreTotal)
    {
        int Id = 3;
        // The player must be strictly behind in round indices 0 and 1 and strictly ahead on total.
        // A tie in either early round fails the check.
        if (playerScoreTotal > opponentScoreTotal
            && player.Data.ScoreForRound[0] < opponent.Data.ScoreForRound[0]
            && player.Data.ScoreForRound[1] < opponent.Data.ScoreForRound[1])
        {
            Achieve(Id);
        }
    }

    static void Domination(PlayerController player, PlayerController opponent)
    {
        int Id = 4;
        // The player must be strictly ahead in each of the three rounds, and a tie in any round
        // fails.
        if (player.Data.ScoreForRound[0] > opponent.Data.ScoreForRound[0]
            && player.Data.ScoreForRound[1] > opponent.Data.ScoreForRound[1]
            && player.Data.ScoreForRound[2] > opponent.Data.ScoreForRound[2])
        {
            Achieve(Id);
        }
    }

    static void DoubleDouble(int playerScoreTotal, int opponentScoreTotal)
    {
        int Id = 5;
        // For example, 40 against 20 unlocks 5 but not 6, which needs 60. An opponent total of 0
        // lets any non-negative total pass 5, 6 and 7 at once.
        if (playerScoreTotal >= (opponentScoreTotal * 2))
            Achieve(Id);
    }

    static void TripleDouble(int playerScoreTotal, int opponentScoreTotal)
    {
        int Id = 6;
        if (playerScoreTotal >= (opponentScoreTotal * 3))
            Achieve(Id);
    }

    static void Quadruple(int playerScoreTotal, int opponentScoreTotal)
    {
        int Id = 7;
        // For a non-negative opponent total, meeting four times also meets the double and triple
        // checks, so 5, 6 and 7 are requested together.
        if (playerScoreTotal >= (opponentScoreTotal * 4))
            Achieve(Id);
    }

    static void GodKing(Profile profile)
    {
        int Id = 2;
        // Relies only on the profile's IsLevelMax flag at promotion time.
        if (profile.IsLevelMax)
            Achieve(Id);
    }
    #endregion
}

/*
 * Defines the scripted tutorial match: a fixed deck and 19 steps naming the card each side must
 * play and the localization terms to show. A step is found as round * 7 + turn. Turns 0 to 4 are
 * normal plays, turn 5 is the relic and turn 6 the discard, so two full rounds fill steps 0 to 13
 * and the third round stops at turn 4. The constructor fills everything, and the getters do no
 * range checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial
{
    /// <summary>
    /// 19 covers two rounds of 7 steps plus five steps of round 2; any larger index is out of
    /// range.
    /// </summary>
    private const int stepsNumber = 19;
    /// <summary>
    /// Holds one card of each of the 18 types added in Init, in that order.
    /// </summary>
    public List<Card> Deck = new List<Card>();
    
    private TutorialStep[] Steps = new TutorialStep[stepsNumber];
    public Tutorial()
    {
        Init();
    }

    /// <summary>
    /// No bounds check is made, so the caller must keep turn within 0 to 6 and the resulting index
    /// below 19.
    /// </summary>
    public TutorialStep GetStep(int round, int turn)
    {
        // Example: round 2, turn 4 gives index 18, the last step.
        return Steps[round * 7 + turn];
    }

    private void Init()
    {
        Deck.Add(new Card(Card.Type.SkyPillars));
        Deck.Add(new Card(Card.Type.GoldenZiggurat));
        Deck.Add(new Card(Card.Type.KingsNest));
        Deck.Add(new Card(Card.Type.OldMansPass));
        Deck.Add(new Card(Card.Type.Molehill));
        Deck.Add(new Card(Card.Type.EternalPalace));
        Deck.Add(new Card(Card.Type.GreatLibraryOfAhm));
        Deck.Add(new Card(Card.Type.CitadelOfTheProphets));
        Deck.Add(new Card(Card.Type.GodsBaths));
        Deck.Add(new Card(Card.Type.RoofOfTheWorld));
        Deck.Add(new Card(Card.Type.TheManaWell));
        Deck.Add(new Card(Card.Type.SapphirePort));
        Deck.Add(new Card(Card.Type.Vestibule));
        Deck.Add(new Card(Card.Type.JinnShackles));
        Deck.Add(new Card(Card.Type.MazeOfTheDamned));
        Deck.Add(new Card(Card.Type.EyeOfTheNorth));
        Deck.Add(new Card(Card.Type.BloodTearSpring));
        Deck.Add(new Card(Card.Type.AncientDivide));

        // Every step is created before any field is set, so steps given no message terms keep
        // TutorialStep's defaults for them.
        for (int i = 0; i < stepsNumber; i++)
        {
            Steps[i] = new TutorialStep();
        }

        Steps[0].PlayersCard = Card.Type.SkyPillars;
        Steps[0].OpponentsCard = Card.Type.GreatLibraryOfAhm;
        Steps[0].StartingMessageTerm = "Tutorial/TUTORIAL_00A";
        Steps[0].EndingMessageTerm = "Tutorial/TUTORIAL_00B";

        Steps[1].PlayersCard = Card.Type.RoofOfTheWorld;
        Steps[1].OpponentsCard = Card.Type.KingsNest;
        Steps[1].StartingMessageTerm = "Tutorial/TUTORIAL_01A";
        Steps[1].EndingMessageTerm = "Tutorial/TUTORIAL_01B";
        
        Steps[2].PlayersCard = Card.Type.OldMansPass;
        Steps[2].OpponentsCard = Card.Type.GodsBaths;
        Steps[2].StartingMessageTerm = "Tutorial/TUTORIAL_02A";
        Steps[2].EndingMessageTerm = "Tutorial/TUTORIAL_02B";

        Steps[3].PlayersCard = Card.Type.CitadelOfTheProphets;
        Steps[3].OpponentsCard = Card.Type.Molehill;
        Steps[3].StartingMessageTerm = "Tutorial/TUTORIAL_03A";
        Steps[3].EndingMessageTerm = "Tutorial/TUTORIAL_03B";
        
        Steps[4].PlayersCard = Card.Type.GoldenZiggurat;
        Steps[4].OpponentsCard = Card.Type.EternalPalace;
        Steps[4].StartingMessageTerm = "Tutorial/TUTORIAL_04A";
        Steps[4].EndingMessageTerm = "Tutorial/TUTORIAL_04B";

        // Steps 5 and 6 are round 0's relic and discard slots, read through GetEnforcedRelic and
        // GetEnforcedDiscard; they carry only a starting message.
        Steps[5].PlayersCard = Card.Type.SkyPillars;
        Steps[5].OpponentsCard = Card.Type.KingsNest;
        Steps[5].StartingMessageTerm = "Tutorial/TUTORIAL_05A";

        Steps[6].PlayersCard = Card.Type.RoofOfTheWorld;
        Steps[6].OpponentsCard = Card.Type.Molehill;
        Steps[6].StartingMessageTerm = "Tutorial/TUTORIAL_06A";

        Steps[7].PlayersCard = Card.Type.TheManaWell;
        Steps[7].OpponentsCard = Card.Type.GreatLibraryOfAhm;
        Steps[7].StartingMessageTerm = "Tutorial/TUTORIAL_07B";
        
        Steps[8].PlayersCard = Card.Type.EternalPalace;
        Steps[8].OpponentsCard = Card.Type.GoldenZiggurat;
        Steps[8].StartingMessageTerm = "Tutorial/TUTORIAL_08A";
        Steps[8].EndingMessageTerm = "Tutorial/TUTORIAL_08B";

        Steps[9].PlayersCard = Card.Type.OldMansPass;
        Steps[9].OpponentsCard = Card.Type.Vestibule;
        Steps[9].StartingMessageTerm = "Tutorial/TUTORIAL_09A";
        
        Steps[10].PlayersCard = Card.Type.GodsBaths;
        Steps[10].OpponentsCard = Card.Type.CitadelOfTheProphets;
        Steps[10].StartingMessageTerm = "Tutorial/TUTORIAL_10A";

        Steps[11].PlayersCard = Card.Type.SapphirePort;
        Steps[11].OpponentsCard = Card.Type.JinnShackles;
        Steps[11].StartingMessageTerm = "Tutorial/TUTORIAL_11A";
        
        // Steps 12 and 13, round 1's relic and discard, set no message terms, so GetMessage
        // returns the defaults there.
        Steps[12].PlayersCard = Card.Type.TheManaWell;
        Steps[12].OpponentsCard = Card.Type.GoldenZiggurat;

        Steps[13].PlayersCard = Card.Type.SapphirePort;
        Steps[13].OpponentsCard = Card.Type.Vestibule;

        // Steps 14 to 18 are the five normal turns of round 2; that round has no relic or discard
        // step.
        Steps[14].PlayersCard = Card.Type.EternalPalace;
        Steps[14].OpponentsCard = Card.Type.BloodTearSpring;
        Steps[14].StartingMessageTerm = "Tutorial/TUTORIAL_14A";
        Steps[14].EndingMessageTerm = "Tutorial/TUTORIAL_14B";

        Steps[15].PlayersCard = Card.Type.JinnShackles;
        Steps[15].OpponentsCard = Card.Type.OldMansPass;
        Steps[15].StartingMessageTerm = "Tutorial/TUTORIAL_15A";
        Steps[15].EndingMessageTerm = "Tutorial/TUTORIAL_15B";
        
        Steps[16].PlayersCard = Card.Type.MazeOfTheDamned;
        Steps[16].OpponentsCard = Card.Type.GreatLibraryOfAhm;
        Steps[16].StartingMessageTerm = "Tutorial/TUTORIAL_16A";
        Steps[16].EndingMessageTerm = "Tutorial/TUTORIAL_16B";
        
        Steps[17].PlayersCard = Card.Type.CitadelOfTheProphets;
        Steps[17].OpponentsCard = Card.Type.GodsBaths;
        Steps[17].StartingMessageTerm = "Tutorial/TUTORIAL_17A";

        Steps[18].PlayersCard = Card.Type.EyeOfTheNorth;
        Steps[18].OpponentsCard = Card.Type.AncientDivide;
        Steps[18].StartingMessageTerm = "Tutorial/TUTORIAL_18A";
        Steps[18].EndingMessageTerm = "Tutorial/TUTORIAL_18B";
    }

    public Card.Type GetEnforcedCard(int round, int turn, bool isMainPlayerMove)
    {
        // Example: round 1, turn 3 gives step 10, so the player must play Gods Baths and the
        // opponent Citadel of the Prophets.
        int step = round * 7 + turn;
        return isMainPlayerMove ? Steps[step].PlayersCard : Steps[step].OpponentsCard;
    }

    public Card.Type GetEnforcedRelic(int round, bool isMainPlayerMove)
    {
        // The relic is turn 5 of a round. Round 1 gives step 12: The Mana Well for the player and
        // Golden Ziggurat for the opponent. Only rounds 0 and 1 have this step.
        int step = round * 7 + 5;
        return isMainPlayerMove ? Steps[step].PlayersCard : Steps[step].OpponentsCard;
    }

    public Card.Type GetEnforcedDiscard(int round, bool isMainPlayerMove)
    {
        // The discard is turn 6. Round 0 gives step 6, Roof of the World against Molehill; round 2
        // would give index 20, past the array.
        int step = round * 7 + 6;
        return isMainPlayerMove ? Steps[step].PlayersCard : Steps[step].OpponentsCard;
    }

    public string GetMessage(int round, int turn, bool isStartingMessage)
    {
        // Uses the same round * 7 + turn mapping as GetStep, so turns 5 and 6 return the relic and
        // discard steps' terms.
        int step = round * 7 + turn;
        return isStartingMessage ? Steps[step].StartingMessageTerm : Steps[step].EndingMessageTerm;
    }

}

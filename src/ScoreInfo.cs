using System.Collections.Generic;

/// <summary>
/// One player's scoring state for a table, relics included. Cards, CardScores and CardsWorking are
/// indexed by card type; SuitsNumbers by suit, where cards without a suit are not counted.
/// </summary>
public class ScoreInfo
{
    public List<Card> CardsList;
    public bool[] Cards = new bool[Card.cardsNumber];
    public int[] CardScores = new int[Card.cardsNumber];
    public bool[] CardsWorking = new bool[Card.cardsNumber];
    public int[] SuitsNumbers = new int[Card.suitsNumber];
    // King's Nest adds 1 to this player's side of every majority comparison.
    public int MajorityFactor;
    public int Total;

    public ScoreInfo(List<Card> table)
    {
        CardsList = table;
        foreach (Card card in table)
        {
            Cards[(int)card.type] = true;
            if (card.suit != Card.Suit.None)
            {
                SuitsNumbers[(int)card.suit]++;
            }
        }
        MajorityFactor = Cards[(int)Card.Type.KingsNest] ? 1 : 0;
    }

    public int GetSingleSuitsNumber()
    {
        int number = 0;
        for (int i = 0; i < Card.suitsNumber; i++)
        {
            if (SuitsNumbers[i] == 1)
            {
                number++;
            }
        }
        return number;
    }

    /// <summary>
    /// Roof of the World: doubles the count of the most numerous suit, of each one on a tie. Returns
    /// false when no suit has a building.
    /// </summary>
    public bool DoubleMostNumerousSuits()
    {
        int max = 0;
        for (int i = 0; i < Card.suitsNumber; i++)
        {
            if (SuitsNumbers[i] > max)
            {
                max = SuitsNumbers[i];
            }
        }
        if (max == 0)
        {
            return false;
        }
        for (int i = 0; i < Card.suitsNumber; i++)
        {
            if (SuitsNumbers[i] == max)
            {
                SuitsNumbers[i] *= 2;
            }
        }
        return true;
    }

    public void cardMarkAsWorking(Card.Type type)
    {
        CardsWorking[(int)type] = true;
    }

    public void cardMarkAsWorkingIfScoring(Card.Type type)
    {
        if (CardScores[(int)type] > 0)
        {
            cardMarkAsWorking(type);
        }
    }

    public void SumTotal()
    {
        Total = 0;
        foreach (int score in CardScores)
        {
            Total += score;
        }
    }
}

/*
 * Chooses Freddie's moves in a game where both sides play cards from their hands onto tables and
 * then pass hands. FindCardId picks a hand index by brute force: it simulates every play and reply
 * through the recursive PlayR, sums the Scoring results of each finished line, and takes the index
 * with the highest sum. FindRelic and FindDiscard follow fixed priority rules over named card
 * types and suits, with a random card from Freddie's table as the last fallback. Simulation works
 * on list copies, so the caller's lists keep their contents.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Freddie
{
    public int FindCardId(List<Card> freddieHand, List<Card> freddieTable, List<Card> opponentHand, List<Card> opponentTable)
    {
        // Equal hand sizes go to FindCardIdAsFirst, which also simulates the opponent's reply this
        // turn; otherwise only Freddie's play is simulated before the hands are passed.
        if (freddieHand.Count == opponentHand.Count)
        {
            return FindCardIdAsFirst(freddieHand, freddieTable, opponentHand, opponentTable);
        }
        else
        {
            return FindCardIdAsSecond(freddieHand, freddieTable, opponentHand, opponentTable);
        }
    }

    public Card FindRelic(List<Card> freddieTable, List<Card> freddieRelics, List<Card> opponentTable, List<Card> opponentRelics, int round)
    {
        var allCards = new List<Card>();
        allCards.AddRange(freddieTable);
        allCards.AddRange(freddieRelics);
        allCards.AddRange(opponentTable);
        allCards.AddRange(opponentRelics);

        // KingsNest on Freddie's table is taken when at least two distinct majority card types are
        // present across all four lists. Copies of one type count once, because
        // GetMajoritiesCardsNumber uses HasCard.
        if (HasCard(freddieTable, Card.Type.KingsNest) && GetMajoritiesCardsNumber(allCards) >= 2)
        {
            return freddieTable.Find(x => x.type == Card.Type.KingsNest);
        }
        else if (HasCard(freddieRelics, Card.Type.KingsNest))
        {
            // When KingsNest is already among Freddie's relics, a random majority card from the
            // table is preferred, then SapphirePort. If neither is there, the later rules apply.
            var majorities = GetMajorities(freddieTable);
            if (majorities.Count > 0)
            {
                return majorities[Random.Range(0, majorities.Count)];
            }
            else if (HasCard(freddieTable, Card.Type.SapphirePort))
            {
                return freddieTable.Find(x => x.type == Card.Type.SapphirePort);
            }
        }


        if (round > 0 && HasCard(freddieTable, Card.Type.MazeOfTheDamned))
        {
            return freddieTable.Find(x => x.type == Card.Type.MazeOfTheDamned);
        }

        // Fallback is a uniform pick, since Unity's integer Random.Range excludes its upper bound.
        // freddieTable needs at least one card here.
        return freddieTable[Random.Range(0, freddieTable.Count)];
    }

    public Card FindDiscard(List<Card> freddieTable, List<Card> freddieRelics, List<Card> opponentTable, List<Card> opponentRelics, int round)
    {
        var allCards = new List<Card>();
        allCards.AddRange(freddieTable);
        allCards.AddRange(freddieRelics);
        allCards.AddRange(opponentTable);
        allCards.AddRange(opponentRelics);

        // From round 1 on, MazeOfTheDamned goes first when fewer than Card.suitsNumber distinct
        // suits are present across all four lists, or when exactly two cards have Suit.None.
        if (round >= 1 && HasCard(freddieTable, Card.Type.MazeOfTheDamned))
        {
            var suitsNumber = GetDistinctSuitsNumber(allCards);
            if (suitsNumber < Card.suitsNumber || GetSuitNumber(allCards, Card.Suit.None) == 2)
            {
                return freddieTable.Find(x => x.type == Card.Type.MazeOfTheDamned);
            }
        }
        if (round >= 1)
        {
            // Each of these five cards is paired with one suit and is discarded when the
            // opponent's relics hold that suit. The checks run in this order, and the first match
            // wins.
            if (HasCard(freddieTable, Card.Type.EternalPalace) && GetSuitNumber(opponentRelics, Card.Suit.Library) > 0)
            {
                return freddieTable.Find(x => x.type == Card.Type.EternalPalace);
            }
            if (HasCard(freddieTable, Card.Type.CitadelOfTheProphets) && GetSuitNumber(opponentRelics, Card.Suit.Garden) > 0)
            {
                return freddieTable.Find(x => x.type == Card.Type.CitadelOfTheProphets);
            }
            if (HasCard(freddieTable, Card.Type.GodsBaths) && GetSuitNumber(opponentRelics, Card.Suit.Stronghold) > 0)
            {
                return freddieTable.Find(x => x.type == Card.Type.GodsBaths);
            }
            if (HasCard(freddieTable, Card.Type.JinnShackles) && GetSuitNumber(opponentRelics, Card.Suit.Temple) > 0)
            {
                return freddieTable.Find(x => x.type == Card.Type.JinnShackles);
            }
            if (HasCard(freddieTable, Card.Type.Vestibule) && GetSuitNumber(opponentRelics, Card.Suit.Palace) > 0)
            {
                return freddieTable.Find(x => x.type == Card.Type.Vestibule);
            }
        }

        var opponentCards = new List<Card>();
        opponentCards.AddRange(opponentTable);
        opponentCards.AddRange(opponentRelics);

        // A KingsNest on the opponent's table or among its relics makes Freddie drop a random
        // majority card from its own table, if it has one.
        if (HasCard(opponentCards, Card.Type.KingsNest))
        {
            var majorities = GetMajorities(freddieTable);
            if (majorities.Count > 0)
            {
                return majorities[Random.Range(0, majorities.Count)];
            }
        }

        if (round > 0 && HasCard(freddieTable, Card.Type.RoofOfTheWorld))
        {
            return freddieTable.Find(x => x.type == Card.Type.RoofOfTheWorld);
        }

        var freddieCards = new List<Card>();
        freddieCards.AddRange(freddieTable);
        freddieCards.AddRange(freddieRelics);

        // Here each of the same five cards qualifies when Freddie's own table and relics hold none
        // of its suit, and one qualifier is picked at random. For example, if EternalPalace and
        // GodsBaths both qualify, each has a 1 in 2 chance.
        List<Card> bestCards = new List<Card>();
        if (HasCard(freddieTable, Card.Type.EternalPalace) && GetSuitNumber(freddieCards, Card.Suit.Library) == 0)
        {
            bestCards.Add(freddieTable.Find(x => x.type == Card.Type.EternalPalace));
        }
        if (HasCard(freddieTable, Card.Type.CitadelOfTheProphets) && GetSuitNumber(freddieCards, Card.Suit.Garden) == 0)
        {
            bestCards.Add(freddieTable.Find(x => x.type == Card.Type.CitadelOfTheProphets));
        }
        if (HasCard(freddieTable, Card.Type.GodsBaths) && GetSuitNumber(freddieCards, Card.Suit.Stronghold) == 0)
        {
            bestCards.Add(freddieTable.Find(x => x.type == Card.Type.GodsBaths));
        }
        if (HasCard(freddieTable, Card.Type.JinnShackles) && GetSuitNumber(freddieCards, Card.Suit.Temple) == 0)
        {
            bestCards.Add(freddieTable.Find(x => x.type == Card.Type.JinnShackles));
        }
        if (HasCard(freddieTable, Card.Type.Vestibule) && GetSuitNumber(freddieCards, Card.Suit.Palace) == 0)
        {
            bestCards.Add(freddieTable.Find(x => x.type == Card.Type.Vestibule));
        }
        if (bestCards.Count > 0)
        {
            return bestCards[Random.Range(0, bestCards.Count)];
        }

        // In round 0, MazeOfTheDamned is picked only here, after every suit and majority rule has
        // found nothing.
        if (round == 0 && HasCard(freddieTable, Card.Type.MazeOfTheDamned))
        {
            return freddieTable.Find(x => x.type == Card.Type.MazeOfTheDamned);
        }

        return freddieTable[Random.Range(0, freddieTable.Count)];
    }

    /// <summary>
    /// For each of Freddie's cards, simulates it played, then sums the scores of every reply from
    /// the opponent's hand and every continuation; results are indexed by hand position.
    /// </summary>
    private int FindCardIdAsFirst(List<Card> freddieHand, List<Card> freddieTable, List<Card> opponentHand, List<Card> opponentTable)
    {
        // results is sized by opponentHand.Count but indexed by Freddie's hand position; these
        // match because FindCardId calls this only when both hands are the same size.
        var results = new int[opponentHand.Count];
        for (int i = 0; i < opponentHand.Count; i++)
        {
            var freddieHandSim = new List<Card>(freddieHand);
            var freddieTableSim = new List<Card>(freddieTable);

            var card = freddieHandSim[i];

            freddieHandSim.Remove(card);
            freddieTableSim.Add(card);

            // The opponent answers with each of its cards, then the hands are passed, as in PlayR.
            for (int j = 0; j < opponentHand.Count; j++)
            {
                var opponentHandSim = new List<Card>(opponentHand);
                var opponentTableSim = new List<Card>(opponentTable);

                var opCard = opponentHandSim[j];

                opponentHandSim.Remove(opCard);
                opponentTableSim.Add(opCard);

                var total = 0;
                // In the call, the opponent's remaining hand fills the freddieHand slot and
                // Freddie's remaining hand fills the opponentHand slot, while each table stays
                // with its owner.
                results[i] += PlayR(out total, opponentHandSim, freddieTableSim, freddieHandSim, opponentTableSim);
            }

        }
        return GetMaxValueId(results);
    }

    /// <summary>
    /// Only Freddie's play is simulated here; opponentTable is used as given, and opponentHand
    /// fills the freddieHand slot in the recursion.
    /// </summary>
    private int FindCardIdAsSecond(List<Card> freddieHand, List<Card> freddieTable, List<Card> opponentHand, List<Card> opponentTable)
    {
        var results = new int[freddieHand.Count];
        for (int i = 0; i < freddieHand.Count; i++)
        {
            var freddieHandSim = new List<Card>(freddieHand);
            var freddieTableSim = new List<Card>(freddieTable);

            var card = freddieHandSim[i];

            freddieHandSim.Remove(card);
            freddieTableSim.Add(card);

            var total = 0;
            results[i] = PlayR(out total, opponentHand, freddieTableSim, freddieHandSim, opponentTable);
        }
        return GetMaxValueId(results);
    }

    /// <summary>
    /// Recursively tries every pair of plays, one from each hand, then passes hands by swapping the
    /// hand arguments, until freddieHand is empty. Each finished line adds Calculate's result to
    /// sum and Info[0].Total to total. With two cards per hand there are 2×2 pairs, each followed
    /// by 1×1, so 4 lines are scored; three cards give 9×4×1 = 36 lines.
    /// </summary>
    private int PlayR(out int total, List<Card> freddieHand, List<Card> freddieTable, List<Card> opponentHand, List<Card> opponentTable)
    {
        int sum = 0;
        total = 0;
        if (freddieHand.Count == 0)
        {
            sum = Scoring.Instance().Calculate(freddieTable, opponentTable);
            total = Scoring.Instance().Info[0].Total;
            return sum;
        }

        for (int i = 0; i < freddieHand.Count; i++)
        {
            var freddieHandSim = new List<Card>(freddieHand);
            var freddieTableSim = new List<Card>(freddieTable);

            var card = freddieHandSim[i];

            freddieHandSim.Remove(card);
            freddieTableSim.Add(card);

            // If opponentHand is empty while freddieHand is not, this loop runs zero times, so
            // that branch adds 0.
            for (int j = 0; j < opponentHand.Count; j++)
            {
                var opponentHandSim = new List<Card>(opponentHand);
                var opponentTableSim = new List<Card>(opponentTable);

                var opCard = opponentHandSim[j];

                opponentHandSim.Remove(opCard);
                opponentTableSim.Add(opCard);

                var subtotal = 0;
                sum = sum + PlayR(out subtotal, opponentHandSim, freddieTableSim, freddieHandSim, opponentTableSim);
                total = total + subtotal;
            }
        }
        return sum;
    }

    private int GetMaxValueId(int[] values)
    {
        // Strict > keeps the first index on ties, so [3, 5, 5] gives 1; values needs at least one
        // entry.
        var maxId = 0;
        var maxValue = values[0];
        for (int i = 1; i < values.Length; i++)
        {
            if (values[i] > maxValue)
            {
                maxId = i;
                maxValue = values[i];
            }
        }
        return maxId;
    }

    private List<Card> GetMajorities(List<Card> cards)
    {
        // Takes at most one card per majority type, the first one found, so the result has up to
        // five entries.
        var majorities = new List<Card>();
        Card c;
        c = cards.Find(x => x.type == Card.Type.AncientDivide);
        if (c != null)
        {
            majorities.Add(c);
        }
        c = cards.Find(x => x.type == Card.Type.GreatLibraryOfAhm);
        if (c != null)
        {
            majorities.Add(c);
        }
        c = cards.Find(x => x.type == Card.Type.GoldenZiggurat);
        if (c != null)
        {
            majorities.Add(c);
        }
        c = cards.Find(x => x.type == Card.Type.OldMansPass);
        if (c != null)
        {
            majorities.Add(c);
        }
        c = cards.Find(x => x.type == Card.Type.BloodTearSpring);
        if (c != null)
        {
            majorities.Add(c);
        }

        return majorities;
    }

    private int GetMajoritiesCardsNumber(List<Card> cards)
    {
        var number = 0;

        if (HasCard(cards, Card.Type.AncientDivide))
        {
            number++;
        }
        if (HasCard(cards, Card.Type.GreatLibraryOfAhm))
        {
            number++;
        }
        if (HasCard(cards, Card.Type.GoldenZiggurat))
        {
            number++;
        }
        if (HasCard(cards, Card.Type.OldMansPass))
        {
            number++;
        }
        if (HasCard(cards, Card.Type.BloodTearSpring))
        {
            number++;
        }
        return number;
    }

    private int GetSuitNumber(List<Card> cards, Card.Suit suit)
    {
        return cards.FindAll(x => x.suit == suit).Count;
    }

    /// <summary>
    /// Counts only the five named suits, so the result is 0 to 5 and Suit.None never adds to it.
    /// </summary>
    private int GetDistinctSuitsNumber(List<Card> cards)
    {
        var suitsNumber = 0;
        if (GetSuitNumber(cards, Card.Suit.Garden) > 0)
        {
            suitsNumber++;
        }
        if (GetSuitNumber(cards, Card.Suit.Library) > 0)
        {
            suitsNumber++;
        }
        if (GetSuitNumber(cards, Card.Suit.Palace) > 0)
        {
            suitsNumber++;
        }
        if (GetSuitNumber(cards, Card.Suit.Stronghold) > 0)
        {
            suitsNumber++;
        }
        if (GetSuitNumber(cards, Card.Suit.Temple) > 0)
        {
            suitsNumber++;
        }
        return suitsNumber;
    }

    private bool HasCard(List<Card> cards, Card.Type type)
    {
        return cards.Find(x => x.type == type) != null;
    }

    private void LogDeck(string name, List<Card> deck)
    {
        // Builds a single Debug.Log entry with one line per card, giving its index and type.
        string log = "--- deck: " + name + "\n";
        int i = 0;
        foreach (var card in deck)
        {
            log += " " + i + " " + card.type.ToString() + "\n";
            i++;
        }
        log += "-------------------------------------------\n";

        Debug.Log(log);

    }
}

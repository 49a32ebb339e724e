/*
 * Holds a pile of Cards. Generate makes one card per type index, Shuffle reorders the pile,
 * RetrieveCards deals from the front, and ReturnCards appends to the back.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck
{
    public List<Card> Cards = new List<Card>();

    public void Generate()
    {
        Cards.Clear();
        for (int i = 0; i < Card.cardsNumber; i++)
        {
            Cards.Add(new Card((Card.Type)i));
        }
    }
    public void Shuffle()
    {
        // Makes 2 × Count random swap attempts, for example 40 for 20 cards; a swap is skipped
        // when both indices match.
        for (int i = 0; i < Cards.Count * 2; i++)
        {
            var index1 = Random.Range(0, Cards.Count);
            var index2 = Random.Range(0, Cards.Count);
            if (index1 != index2)
            {
                var card = Cards[index1];
                Cards[index1] = Cards[index2];
                Cards[index2] = card;
            }
        }
    }

    public void SetPredefined(List<Card> predefinedDeck)
    {
        Cards = new List<Card>(predefinedDeck);
    }
    public List<Card> RetrieveCards(int number)
    {
        // GetRange throws if number exceeds Count.
        var dealt = Cards.GetRange(0, number);
        Cards.RemoveRange(0, number);
        return dealt;
    }

    public void ReturnCards(List<Card> cardsToReturn)
    {
        Cards.AddRange(cardsToReturn);
    }
}

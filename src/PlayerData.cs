using System.Collections.Generic;

/// <summary>
/// What the autosave keeps of a player. Table holds the cards built in the current round, and
/// Relics the cards kept from earlier rounds. LastPlayed is the card played this turn and not yet
/// finalized; it is in neither the hand nor the table.
/// </summary>
public class PlayerData
{
    public int ProfileId;
    public int MapSide;
    public List<Card> Hand = new List<Card>();
    public List<Card> Table = new List<Card>();
    public List<Card> Relics = new List<Card>();
    public Card LastPlayed;
    public int[] ScoreForRound = new int[GameplayControl.RoundsMax];
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One player of a match: its hand, table and relics (kept in Data for the autosave) and how it
/// moves. A human plays through the hand and picks the relic and the discard in the card selector;
/// the AI asks Freddie, and in the tutorial both follow the script.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public HandController handController;
    public CardSelector cardSelector;
    public CardRelicPreview relicPreview;
    /// <summary>
    /// Pause after the hand is dealt before a shown AI move starts.
    /// </summary>
    [Header("AI")]
    public float AutoPlayDelay = 1f;

    public Action<Card> cardPlayed;
    public Action selectionEnded;
    public Action<Card> relicSelected;

    public Profile profile { get; private set; }
    public PlayerData Data { get; private set; }
    public ScoreInfo scoreInfoCurrent;

    public int MapSide { get { return Data.MapSide; } }
    public List<Card> Hand { get { return Data.Hand; } }
    public int[] ScoreForRound { get { return Data.ScoreForRound; } }
    public int ScoreCurrent { get { return scoreInfoCurrent.Total; } }

    private Freddie freddie = new Freddie();

    private bool IsMain { get { return GameplayController.Instance.PlayerMain == this; } }

    /// <summary>
    /// Map side follows the player index, so the main player (index 0 in a new game) is on side 0.
    /// </summary>
    public void Init(Profile profile, int playerId, bool isMatchRecord)
    {
        Data = new PlayerData();
        Data.ProfileId = profile.Id;
        Data.MapSide = playerId;
        ProfileSet(profile);
    }

    public void Restore(PlayerData data)
    {
        Data = data;
        ProfileSet(ProfilesManager.Instance.Find(data.ProfileId));
    }

    public void SetHand(List<Card> cards)
    {
        Data.Hand = new List<Card>(cards);
    }

    public void AddToHand(List<Card> cards)
    {
        Data.Hand.AddRange(cards);
    }

    public List<Card> GetHandCopy()
    {
        return new List<Card>(Data.Hand);
    }

    /// <summary>
    /// By default the card played this turn is left out while the turn is not finalized, so the
    /// other player does not see it; false gives every card on the map.
    /// </summary>
    public List<Card> GetTableWithRelicsCopy(bool isLastPlayedSkipped = true)
    {
        List<Card> cards = new List<Card>(Data.Relics);
        cards.AddRange(Data.Table);
        if (!isLastPlayedSkipped && Data.LastPlayed != null)
            cards.Add(Data.LastPlayed);

        return cards;
    }

    public List<Card> GetTableWithoutRelicsCopy()
    {
        List<Card> cards = new List<Card>(Data.Table);
        if (Data.LastPlayed != null)
            cards.Add(Data.LastPlayed);

        return cards;
    }

    public int GetScoreTotal()
    {
        int total = 0;
        foreach (int score in Data.ScoreForRound)
            total += score;

        return total;
    }

    /// <summary>
    /// Starts this player's move; cardPlayed is raised when the card is played. A hidden AI move
    /// is played at once.
    /// </summary>
    public void ActivateRound(List<Card> opponentHand, List<Card> opponentTableWithRelics)
    {
        if (!profile.IsAI)
        {
            HandShow();
            handController.RefreshLockStatus();
            return;
        }

        Card card = AIFindCard(opponentHand, opponentTableWithRelics);
        if (GameplayController.Instance.IsAIMovementVisible)
        {
            HandShow();
            StartCoroutine(AutoPlaying(card));
        }
        else
        {
            OnHandCardPlayed(card);
        }
    }

    /// <summary>
    /// The relic is chosen first, then the discard, both from the cards built this round;
    /// selectionEnded follows the discard.
    /// </summary>
    public void ActivateSelection(PlayerController opponent, int round)
    {
        if (!profile.IsAI)
        {
            cardSelector.SetCards(Data.Table);
            cardSelector.ShowRelic();
            return;
        }

        RelicSet(AIFindSelection(opponent, round, true));
        Discard(AIFindSelection(opponent, round, false));
    }

    public void Deactivate()
    {
        handController.RemoveCardsAndLock();
        cardSelector.Hide();
        relicPreview.Deactivate();
    }

    public void UndoMove()
    {
        Data.Hand.Add(Data.LastPlayed);
        Data.LastPlayed = null;
    }

    public void TurnFinalize()
    {
        if (Data.LastPlayed != null)
        {
            Data.Table.Add(Data.LastPlayed);
            Data.LastPlayed = null;
        }
    }

    public void RoundFinalize(int round)
    {
        Data.ScoreForRound[round] = ScoreCurrent;
    }

    /// <summary>
    /// Relics stay on the table; the rest of it goes back to the hand.
    /// </summary>
    public void TableBackToHand()
    {
        Data.Hand.AddRange(Data.Table);
        Data.Table.Clear();
    }

    private void Awake()
    {
        handController.cardPlayed += OnHandCardPlayed;
        cardSelector.relicSelected += OnSelectorRelicSelected;
        cardSelector.cardDiscard += Discard;
    }

    private void ProfileSet(Profile profile)
    {
        this.profile = profile;
        // The AI's hand is dealt face down and takes no touches.
        handController.CardsAreHidden = profile.IsAI;
        handController.IsInteractive = !profile.IsAI;
    }

    private void HandShow()
    {
        handController.SetCards(Data.Hand);
        handController.Activate();
    }

    private void OnHandCardPlayed(Card card)
    {
        Data.Hand.Remove(card);
        Data.LastPlayed = card;
        cardPlayed(card);
    }

    private void OnSelectorRelicSelected(Card card)
    {
        RelicSet(card);
        relicPreview.Activate(card);
        cardSelector.ShowDiscard();
    }

    private void RelicSet(Card card)
    {
        Data.Table.Remove(card);
        Data.Relics.Add(card);
        relicSelected(card);
    }

    private void Discard(Card card)
    {
        Data.Table.Remove(card);
        selectionEnded();
    }

    /// <summary>
    /// Waits until the whole hand is dealt, then plays the card the way a finger would.
    /// </summary>
    private IEnumerator AutoPlaying(Card card)
    {
        yield return new WaitForSeconds(handController.CardsSpawningDelay + handController.CardsSpawningInterval * Data.Hand.Count + AutoPlayDelay);

        handController.AutoPlayCard(card);
    }

    /// <summary>
    /// AIStrenght is the percent chance that a move is Freddie's choice rather than a random one.
    /// </summary>
    private bool IsAIMoveThought()
    {
        return Random.Range(0, 100) < profile.AIStrenght;
    }

    private Card AIFindCard(List<Card> opponentHand, List<Card> opponentTable)
    {
        if (GameplayController.Instance.IsTutorialEnabled)
        {
            Card.Type type = GameplayController.Instance.GetTutorialEnforcedCard(IsMain);
            return Data.Hand.Find(x => x.type == type);
        }

        if (IsAIMoveThought())
            return Data.Hand[freddie.FindCardId(GetHandCopy(), GetTableWithRelicsCopy(false), opponentHand, opponentTable)];

        return Data.Hand[Random.Range(0, Data.Hand.Count)];
    }

    private Card AIFindSelection(PlayerController opponent, int round, bool isRelic)
    {
        if (GameplayController.Instance.IsTutorialEnabled)
        {
            Card.Type type = isRelic ? GameplayController.Instance.GetTutorialEnforcedRelic(IsMain) : GameplayController.Instance.GetTutorialEnforcedDiscard(IsMain);
            return Data.Table.Find(x => x.type == type);
        }

        if (!IsAIMoveThought())
            return Data.Table[Random.Range(0, Data.Table.Count)];

        List<Card> table = new List<Card>(Data.Table);
        List<Card> relics = new List<Card>(Data.Relics);
        List<Card> opponentTable = opponent.GetTableWithoutRelicsCopy();
        List<Card> opponentRelics = new List<Card>(opponent.Data.Relics);

        return isRelic
            ? freddie.FindRelic(table, relics, opponentTable, opponentRelics, round)
            : freddie.FindDiscard(table, relics, opponentTable, opponentRelics, round);
    }
}

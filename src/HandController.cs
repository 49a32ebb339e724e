/*
 * Manages the player's hand of card objects. SetCards destroys any current cards, then
 * instantiates one prefab per card, placing each on the fan with its own order in layer and a
 * staggered spawn delay. While the hand is enabled, touch events from GameplayController are
 * routed to the cards; at most the topmost hit card starts a drag, and a held card can be swapped
 * for another. When a card reports it was played, the hand passes it to TableController, drops it
 * from its list and raises cardPlayed. Activate and RemoveCardsAndLock set and clear the
 * interaction flag that the touch handlers check.
 */
using System.Collections.Generic;
using Lean.Touch;
using UnityEngine;
using System;

public class HandController : MonoBehaviour {
    public Fan HandFan;
    public Collider DropArea;
    public TouchPlane PickupPlane;
    public TouchPlane MovingPlane;
    public GameObject CardAvatarPrefab;
    public GameObject CardsSpawnPosition;

    public int OrderInLayerFirstCard;
    public int OrderInLayerDelta;

    public bool CardsAreHidden = true;
    public bool IsInteractive = true;

    public float CardsSpawningDelay;
    public float CardsSpawningInterval;

    /// <summary>
    /// Raised from OnCardPlayed after the card has gone to the table and left the list.
    /// </summary>
    public Action<Card> cardPlayed;
    /// <summary>
    /// Cards in spawn order; a card's index at spawn time picks its fan slot and its order in
    /// layer.
    /// </summary>
    List<CardController> cardsInHand = new List<CardController> ();

    /// <summary>
    /// Starts false, so OnFingerDown and the common branch of OnFingerSet pass no touch to any card
    /// until Activate sets it; RemoveCardsAndLock clears it again.
    /// </summary>
    private bool isInteractionAllowed;
    public void RefreshLockStatus () // Forbids draggin other than tutorial based 
    {
        // Outside the tutorial, the cards keep their current lock state; inside it, every card
        // whose type differs from the enforced type is locked.
        if(GameplayController.Instance.IsTutorialEnabled) {
            Card.Type tutorialCardsType = GameplayController.Instance.GetTutorialEnforcedCard (true);
            foreach (var card in cardsInHand) {
                card.SetLocked (tutorialCardsType != card.card.type);
            }
        }
    }
    public void SetCards (List<Card> cards)
    {
        // Old card objects are destroyed first, so the new cards take fan slots starting from
        // index 0.
        this.FlushCards ();
        // Each card starts CardsSpawningInterval later than the one before; a delay of 0.5 and an
        // interval of 0.2 give 0.5, 0.7 and 0.9 for three cards.
        float spawnDelay = CardsSpawningDelay;
        foreach (var card in cards) {
             SpawnCard (card, cards.Count, this.CardsAreHidden, spawnDelay);
            spawnDelay += CardsSpawningInterval;
        }
    }

    public void RemoveCardsAndLock () {
        // Cleared before the cards animate out, so no touch handler starts a drag in the meantime.
        isInteractionAllowed = false;
        foreach (var card in cardsInHand) {
            card.RemoveFromHandAnim ();
        }
    }

    public void Activate () {
        isInteractionAllowed = true;
        this.gameObject.SetActive (true);
        foreach (var card in cardsInHand) {
            card.Activate ();
        }
    }

    public void Deactivate () {
        // Only hides the hand; the interaction flag and the card list stay as they are.
        this.gameObject.SetActive (false);
    }

    public void AutoPlayCard(Card card) {
        // Searches the child CardController components rather than cardsInHand and matches by card
        // type, so the first child of that type is played even if it holds a different Card
        // instance.
        var cardControllers = GetComponentsInChildren<CardController> ();
        var cardController = System.Linq.Enumerable.FirstOrDefault(cardControllers, x => x.card.type == card.type);

        if (cardController != null)
        {
            cardController.PlayIt();
        }
    }

    // INPUT METHODS - common interface for touches
    public void OnFingerSet (LeanFinger finger) // If we are holding card...and we can release it and pick another one.
    {
        // we are traing to find if we already have some card picked - to invoce it's OnFingerSet method. We can have only one.
        bool isPicked = false;
        // Becomes true if a locked card appears before the first picked card, or anywhere in the
        // hand when no card is picked, because the loop stops at the first picked card.
        bool isLocked = false;
        CardController pickedCard = null;
        foreach(var card in cardsInHand) {
            if(card.IsLocked) isLocked = true;
            if (card.state == CardController.State.picked) {
                isPicked = true;
                pickedCard = card;
                break;
            }
        }

        // When a card is held or some card is locked, touching an unlocked card still in hand
        // picks it up and sends the held card back, and the touch goes no further.
        if(isPicked || isLocked) {
            var ray = finger.GetRay(null); // testing if we are draging another card on ourselves!
            foreach(var card in cardsInHand) {
                if (card.RaycastTest (ray) && card.state == CardController.State.hand && !card.IsLocked) {
                    card.Pickup (finger);
                    if (pickedCard != null) {
                        pickedCard.BackToHand ();
                    }
                    return;
                }
            }
        }
        // Otherwise every card receives the touch and decides for itself.
        if(this.IsInteractive && isInteractionAllowed) {
            foreach(var card in cardsInHand) { // common
                card.OnFingerSet (finger);
            }
        }
    }

    // common - only one active at any moment: moving. adding dragging conterpart
    public void OnFingerDown (LeanFinger finger) {
        if (this.IsInteractive && isInteractionAllowed) {
            // check if we are not already dragging some card
            foreach (var card in cardsInHand) {
                // A card that is already picked or moving owns the finger, so no new card is
                // selected.
                if (card.state == CardController.State.picked || card.state == CardController.State.moving) {
                    return; // let it manage finger itself
                }
            }
            var ray = finger.GetRay (null);
            CardController topSelectedCard = null;
            foreach (var card  in cardsInHand) {
                if (card.RaycastTest (ray)) {
                    // When cards overlap, the hit card with the highest order in layer receives
                    // the touch.
                    if (topSelectedCard == null || card.GetOrderInLayer () > topSelectedCard.GetOrderInLayer ()) {
                        topSelectedCard = card;
                    }
                }
            }
            if (topSelectedCard) {
                topSelectedCard.OnFingerDown (finger);
            }
        }
    }
    public void OnFingerUp (LeanFinger finger) {
        // Releases go to every card, last spawned first, without checking the interaction flag, so
        // a drag can still end after RemoveCardsAndLock.
        if (this.IsInteractive) {
            for (int i = cardsInHand.Count - 1; i >= 0; i--) {
                cardsInHand[i].OnFingerUp (finger);
            }
        }
    }

    // Event Responses
    public void OnCardPlayed (Card card) {
        // Searches from the end for the same Card instance; if the card is not in the hand, index
        // ends at -1 and nothing happens.
        int index = cardsInHand.Count - 1;
        for (; index >= 0; --index) {
            if (cardsInHand[index].card == card) {
                break;
            }
        }
        if (index >= 0) {
            // The table receives the controller before it leaves the list; the controller's object
            // is not destroyed here.
            TableController.Instance.AddCard (cardsInHand[index]);
            DiscardCard (cardsInHand[index]);
            cardPlayed(card);
        }
    }
    public void OnCardBack (Card card) {
    }
    public void OnCardPickup (Card card) {
    }
    void OnEnable()
    {
        // Handlers stay subscribed only while the hand is enabled, so Deactivate also stops touch
        // handling; OnDisable removes the same handlers.
        GameplayController.OnFingerDownGameplay += OnFingerDown;
        GameplayController.OnFingerSetGameplay += OnFingerSet;
        GameplayController.OnFingerUpGameplay += OnFingerUp;
    }
    void OnDisable()
    {
        GameplayController.OnFingerDownGameplay -= OnFingerDown;
        GameplayController.OnFingerSetGameplay -= OnFingerSet;
        GameplayController.OnFingerUpGameplay -= OnFingerUp;
    }

    void SpawnCard (Card card, int totalNumberOfCardsInHand, bool isHidden, float spawnDelay) {
        // The new card is appended, so its index equals the count before it is added.
        int cardIndex = cardsInHand.Count; // should be last in list
        var cardAvatarGo = Instantiate (CardAvatarPrefab);
        cardAvatarGo.transform.SetParent (transform);
        var cardController = cardAvatarGo.GetComponent<CardController> ();
        cardController.Init (card,
            CardsSpawnPosition.transform,
            HandFan.GetPosition (cardIndex, totalNumberOfCardsInHand),
            HandFan.GetAngle (cardIndex, totalNumberOfCardsInHand),
            HandFan.GetFanDirectionNormalized (cardIndex, totalNumberOfCardsInHand),
            CalculateOrderInLayer (cardIndex),
            MovingPlane,
            PickupPlane,
            DropArea,
            isHidden,
            spawnDelay);
        // The hand listens to every card, so a played card reaches OnCardPlayed and leaves the
        // list.
        cardController.onCardPlayed += OnCardPlayed;
        cardController.onCardPickup += OnCardPickup;
        cardsInHand.Add (cardController);
    }
    void DiscardCard (CardController card) {
        cardsInHand.Remove (card);
    }

    void FlushCards () {
        foreach (var card in cardsInHand) {
            UnityEngine.Object.Destroy (card.gameObject);
        }
        cardsInHand.Clear ();
    }

    /// <summary>
    /// With a first value of 10 and a delta of 2, cards 0, 1 and 2 get 10, 12 and 14.
    /// </summary>
    int CalculateOrderInLayer (int cardNumber) {
        return OrderInLayerFirstCard + cardNumber * OrderInLayerDelta;
    }
}

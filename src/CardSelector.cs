/*
 * Runs a card-picking panel over a fixed list of slots, in either relic mode or discard mode. A
 * caller fills the slots with SetCards and opens the panel with ShowRelic or ShowDiscard, which
 * reset locks, selection, confirm button and mode labels. Clicks from the child cards drive a
 * toggle selection in OnCardSelect. ConfirmSelection then blocks further clicks and, after a
 * delay, passes the chosen Card to relicSelected or cardDiscard. Hide asks the child
 * PanelScrollers to hide and deactivates the object through their callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CardSelector : MonoBehaviour
{
    public GameObject labelRelic;
    public GameObject labelDiscard;
    public Canvas hudCanvas;

    public GameObject ConfirmButton;
    public float SelectionDelay = 1f;
    public Action<Card> relicSelected;
    public Action<Card> cardDiscard;
    public List<CardSelectable> slots;

    /// <summary>
    /// Set on confirm and cleared only by ShowRelic or ShowDiscard, so after one confirm every
    /// click is ignored until the panel is shown again.
    /// </summary>
    private bool isSelectionBlocked;
    private CardSelectable cardSelected;

    enum Mode
    {
        RelicSelection,
        DiscardSelection
    }
    private Mode mode;

    public void Deactivate()
    {
        if (gameObject.activeInHierarchy)
        {
            SlotsDeactivate();
            gameObject.SetActive(false);
        }

    }

    public void Hide()
    {
        if (gameObject.activeInHierarchy)
        {
            // Only the first PanelScroller gets the Deactivate callback, so Deactivate runs once,
            // when that panel finishes hiding. With no child panels nothing is deactivated.
            var deactivateAssigned = false;
            var panels = GetComponentsInChildren<PanelScroller>();
            foreach (var panel in panels)
            {
                if (!deactivateAssigned)
                {
                    panel.Hide(Deactivate);
                    deactivateAssigned = true;
                }
                else
                {
                    panel.Hide(null);
                }
            }
        }
    }

    public void ShowRelic()
    {
        GameplayController.Instance.TutorialTryToDisplay(true, 5);

        isSelectionBlocked = false;
        // In the tutorial, each slot whose card type differs from the enforced type is locked,
        // leaving only matching cards pickable.
        if (GameplayController.Instance.IsTutorialEnabled)
        {
            Card.Type forceType = GameplayController.Instance.GetTutorialEnforcedRelic(true);
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SetLocked(forceType != slots[i].Card.type);
            }
        }
        else
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SetLocked(false);
            }
        }
        // Drops any prior pick, as ShowDiscard does.
        cardSelected = null;

        ConfirmButton.SetActive(false);
        ModeSet(Mode.RelicSelection);
        gameObject.SetActive(true);

        var panels = GetComponentsInChildren<PanelScroller>();
        foreach (var panel in panels)
        {
            panel.Show();
        }
    }

    public void ShowDiscard()
    {
        GameplayController.Instance.TutorialTryToDisplay(true, 6);

        isSelectionBlocked = false;
        if (GameplayController.Instance.IsTutorialEnabled)
        {
            Card.Type forceType = GameplayController.Instance.GetTutorialEnforcedDiscard(true);
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SetLocked(forceType != slots[i].Card.type);
            }
        }
        else
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SetLocked(false);
            }
        }
        cardSelected = null;
        ConfirmButton.SetActive(false);
        ModeSet(Mode.DiscardSelection);
        gameObject.SetActive(true);
    }

    public void SetCards(List<Card> cards)
    {
        // Cards fill slots in order; cards past slots.Count are ignored, and slots past
        // cards.Count keep their previous state. For example, 5 cards into 3 slots activates slots
        // 0 to 2 with cards 0 to 2.
        for (int i = 0; i < cards.Count; i++)
        {
            if (i < slots.Count)
            {
                slots[i].Activate(cards[i]);
            }
        }
    }

    public void ConfirmSelection()
    {
        if (mode == Mode.DiscardSelection)
        {
            if (cardSelected != null)
            {
                GameplayController.Instance.TutorialTryToDisplay(false, 6);

                isSelectionBlocked = true;
                cardSelected.SelectionConfirm(false);
                //delay for card turnin animation
                StartCoroutine(DiscardSelectionDelaying(cardSelected.Card));

                // StartCoroutine has already received cardSelected.Card, so clearing here is fine;
                // moving this line above that call would make cardSelected.Card throw.
                cardSelected = null;
                ConfirmButton.SetActive(false);
            }
        }
        else if (mode == Mode.RelicSelection)
        {
            if (cardSelected != null)
            {
                GameplayController.Instance.TutorialTryToDisplay(false, 5);

                isSelectionBlocked = true;
                cardSelected.SelectionConfirm(true);
                //delay for card effects
                StartCoroutine(RelicSelectionDelaying(cardSelected.Card));

                cardSelected = null;
                ConfirmButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggle selection: clicking the picked card again unpicks it and hides confirm. Clicking
    /// another card deselects the old one and picks the new one in the current mode's style.
    /// Nothing happens while isSelectionBlocked is set.
    /// </summary>
    void OnCardSelect(CardSelectable card)
    {
        if (!isSelectionBlocked)
        {
            if (cardSelected != null)
            {
                cardSelected.Deselect();
                if (card == cardSelected)
                {
                    cardSelected = null;
                    ConfirmButton.SetActive(false);
                    return;
                }
            }

            if (mode == Mode.DiscardSelection)
            {
                card.SelectAsDiscard();
                ConfirmButton.SetActive(true);
            }
            else if (mode == Mode.RelicSelection)
            {
                card.SelectAsRelic();
                ConfirmButton.SetActive(true);
            }
            cardSelected = card;
        }
    }
    private void OnEnable()
    {
        // Re-applied on every enable, so the HUD canvas always renders through the board camera.
        hudCanvas.worldCamera = CamerasManager.instance.cameraBoard;
    }
    void Awake()
    {
        // The default GetComponentsInChildren skips inactive objects, so only cards active at
        // Awake get the handler; OnDestroy removes it from the same lookup.
        var cards = GetComponentsInChildren<CardSelectable>();
        foreach (var card in cards)
        {
            card.cardSelect += OnCardSelect;
        }
    }

    private void OnDestroy()
    {
        var cards = GetComponentsInChildren<CardSelectable>();
        foreach (var card in cards)
        {
            card.cardSelect -= OnCardSelect;
        }
    }
    IEnumerator RelicSelectionDelaying(Card card)
    {
        // SelectionDelay defaults to 1 s; the relic listener is optional.
        yield return new WaitForSeconds(SelectionDelay);
        if (relicSelected != null)
        {
            relicSelected(card);
        }
    }

    IEnumerator DiscardSelectionDelaying(Card card)
    {
        yield return new WaitForSeconds(0.9f);
        // cardDiscard is called directly after the fixed 0.9 s wait, so it must be assigned before
        // a discard is confirmed.
        cardDiscard(card);
    }
    void SlotsDeactivate()
    {
        foreach (var slot in slots)
        {
            slot.Deactivate();
        }
    }

    void ModeSet(Mode newMode)
    {
        mode = newMode;
        // Exactly one of the two labels is visible for either mode.
        labelDiscard.gameObject.SetActive(mode == Mode.DiscardSelection);
        labelRelic.gameObject.SetActive(mode == Mode.RelicSelection);
    }
}

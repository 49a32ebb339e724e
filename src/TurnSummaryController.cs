/*
 * Shows its panel and reports the player's choice through TurnEnded: false for Confirm, true for
 * Undo. The buttons are hidden on activation and reappear after ActivationDelayS. Both choices are
 * ignored while the tutorial is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Lean.Touch;

public class TurnSummaryController : MonoBehaviour
{

    public Action<bool> TurnEnded;
    public Button buttonAccept;
    public Button buttonUndo;
    public float ActivationDelayS;

    public void Activate()
    {
        LeanTouch.Fingers.Clear();
        ButtonsToggle(false);
        gameObject.SetActive(true);
        // Started after SetActive(true), since coroutines cannot run on an inactive object;
        // deactivating the panel stops a pending reveal.
        StartCoroutine(ButtonsActivationLate());
    }

    public void Deactivate()
    {
        ButtonsToggle(false);
        gameObject.SetActive(false);
    }

    public void Confirm()
    {
        LeanTouch.Fingers.Clear();
        if (!GameplayController.Instance.IsTutorialActive)
        {
            Deactivate();
            if (TurnEnded != null)
            {
                TurnEnded(false);
            }
        }
    }

    public void Undo()
    {
        LeanTouch.Fingers.Clear();
        if (!GameplayController.Instance.IsTutorialActive)
        {
            Deactivate();
            if (TurnEnded != null)
            {
                TurnEnded(true);
            }
        }
    }

    IEnumerator ButtonsActivationLate()
    {
        yield return new WaitForSeconds(ActivationDelayS);
        ButtonsToggle(true);
    }

    private void ButtonsToggle(bool isActive)
    {
        buttonAccept.gameObject.SetActive(isActive);
        buttonUndo.gameObject.SetActive(isActive);
    }

    void Update()
    {
        // During the tutorial the buttons stay visible, but their components are disabled every
        // frame.
        buttonAccept.enabled = buttonUndo.enabled = !GameplayController.Instance.IsTutorialActive;
    }    
}

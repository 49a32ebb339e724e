/*
 * Shows a localized tutorial tip panel and hides it on a finger tap. Activate sets the term and
 * has the PanelScroller show the panel, and a tap makes it hide the panel before deactivating.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Touch;

public class TutorialDisplay : MonoBehaviour
{
    public I2.Loc.Localize TutorialText;

    public bool IsActive
    {
        get { return gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Display tutorial tip with a given id.
    /// </summary>
    public void Activate(string term)
    {
        LeanTouch.Fingers.Clear();
        TutorialText.SetTerm(term);
        gameObject.SetActive(true);
        GetComponentInChildren<PanelScroller>().Show();
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void FingerTap(LeanFinger finger)
    {
        Hide();
    }

    private void Hide()
    {
        // Deactivation waits for the callback passed to PanelScroller.Hide, so the panel stays
        // active until then.
        GetComponentInChildren<PanelScroller>().Hide(
            () => {
                Deactivate();
                DisplayEnded();
            }
        );
    }

    private void DisplayEnded()
    {
        Deactivate();        
    }
}

/*
 * Shows one selectable card on the board that a tap can choose, with a highlight effect for relic
 * or discard choice and a confirm effect that fades it out. Activate fills it from a Card and
 * enables it, which subscribes FingerTap to LeanTouch taps. A tap whose board-camera ray hits this
 * object reports it through cardSelect. SelectionConfirm clears isActive, plays the confirm effect
 * and deactivates the object two seconds later, and disabling unsubscribes the tap handler.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Touch;
using UnityEngine;

public class CardSelectable : MonoBehaviour {

    public string layerName;
    public System.Action<CardSelectable> cardSelect;
    public SpriteRenderer sprite;
    public CardAvatarLayout cardLayout;
    /// <summary>This stores the layers we want the raycast to hit (make sure this GameObject's layer is included!</summary>
    [Tooltip("This stores the layers we want the raycast to hit (make sure this GameObject's layer is included!")]
    public LayerMask LayerMask = Physics.DefaultRaycastLayers;
    public GameObject RelicSelectionVfxPrefab;
    public GameObject DiscardSelectionVfxPrefab;
    public GameObject RelicSelectionConfirmVfxPrefab;
    public GameObject DiscardSelectionConfirmVfxPrefab;

    [Header("Appearance")]
    float FadeTime = 1.2f;
    float FadeDelay = 0.2f;
    Ease FadeEase = Ease.OutSine;

    public Card Card { get; private set; }

    /// <summary>
    /// Set by Activate and cleared by SelectionConfirm; while false, SetLocked has no effect.
    /// </summary>
    private bool isActive = false;
    /// <summary>
    /// Current highlight instance, replaced by each SelectAs call and destroyed by FlushVfx.
    /// </summary>
    GameObject SelectionVfx;
    bool isLocked;

    public void Activate(Card card)
    {
        // Only an inactive object is refilled, so calling Activate on a shown card keeps its old
        // card.
        if (!gameObject.activeInHierarchy)
        {
            isActive = true;
            isLocked = false;
            Card = card;

            GetComponent<SpriteRenderer>().sprite = CardsConfig.instance.GetAssetsInfo(card.type).Face;
            SetLayouting(GetComponent<CardAvatarLayout>(), card);
            // Restores full opacity after an earlier confirm faded the sprite to zero alpha.
            ResetToDefault();
            FlushVfx();
            gameObject.SetActive(true);
        }
    }

    public void Deactivate()
    {
        if (gameObject.activeInHierarchy)
        {
            Card = null;
            FlushVfx();
            gameObject.SetActive(false);
        }
    }

    public void SetLocked(bool isLocked)
    {
        // Ignored after SelectionConfirm clears isActive, so a confirmed card cannot be unlocked
        // again.
        if (isActive)
        {
            this.isLocked = isLocked;
            GetComponent<CardAvatarLayout>().SetLocked(isLocked);
        }
    }

    public void SelectionVfxLayerOrderChange(int orderInLayer)
    {
        if (SelectionVfx != null)
        {
            foreach (Renderer r in SelectionVfx.GetComponentsInChildren<Renderer>())
            {
                r.sortingOrder = orderInLayer;
            }
        }
    }

    public void SelectAsRelic()
    {
        // Flushing first leaves at most one highlight at a time.
        FlushVfx();
        RelicSelectionVfx();
    }

    public void SelectAsDiscard()
    {
        FlushVfx();
        DiscardSelectionVfx();
    }

    public void Deselect()
    {
        FlushVfx();
    }

    public void SelectionConfirm(bool isRelicVfx)
    {
        isActive = false;
        if (isRelicVfx)
            RelicSelectionConfirmVfx();
        else
            DiscardSelectionConfirmVfx();
        // The fade ends 1.4 s after confirm (0.2 s delay plus 1.2 s), before this 2 s
        // deactivation.
        StartCoroutine(DeactivationDelay(2f));
    }

    protected virtual void OnEnable()
    {
        // Every enabled card receives every tap, so the raycast in FingerTap decides which one was
        // hit.
        LeanTouch.OnFingerTap += FingerTap;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerTap -= FingerTap;
    }

    void FingerTap(LeanFinger finger)
    {
        if (!isLocked)
        {
            var ray = finger.GetRay(CamerasManager.instance.cameraBoard);

            if (RaycastTest(ray))
            {
                AudioManager.Instance.CardSelection.Play();
                cardSelect(this);
            }
        }
    }

    void SetLayouting(CardAvatarLayout layout, Card card)
    {
        // Uses a fixed sorting order of 2 for the layout.
        layout.Setup(card, 2);
        layout.BackToHand();
    }

    void FlushVfx()
    {
        if (SelectionVfx != null)
        {
            DestroyObject(SelectionVfx);
            SelectionVfx = null;
        }

        // Also removes any confirm effect left from an earlier confirm.
        var confirmVfx = GetComponentInChildren<CardSelectionConfirmVfx>();
        if (confirmVfx != null)
        {
            confirmVfx.Destroy();
        }
    }

    private IEnumerator DeactivationDelay(float time)
    {
        yield return new WaitForSeconds(time);
        Deactivate();
    }

    void ResetToDefault()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    void DiscardSelectionConfirmVfx()
    {
        AudioManager.Instance.DiscardSelection.Play();

        GetComponent<SpriteRenderer>().DOFade(0, FadeTime).SetDelay(FadeDelay).SetEase(FadeEase);
        cardLayout.Fade(FadeTime, FadeDelay, FadeEase);
        // Restarts a tween on a child from its start, if one is present.
        var anim = GetComponentInChildren<DOTweenAnimation>();
        if (anim != null)
        {
            anim.DORestart();
        }
        GameObject.Instantiate(DiscardSelectionConfirmVfxPrefab, transform);
    }

    void DiscardSelectionVfx()
    {
        SelectionVfx = GameObject.Instantiate(DiscardSelectionVfxPrefab, transform);
    }

    void RelicSelectionVfx()
    {
        SelectionVfx = GameObject.Instantiate(RelicSelectionVfxPrefab, transform);
    }

    void RelicSelectionConfirmVfx()
    {
        AudioManager.Instance.RelicSelection.Play();

        GetComponent<SpriteRenderer>().DOFade(0, FadeTime).SetDelay(FadeDelay).SetEase(FadeEase);
        cardLayout.Fade(FadeTime, FadeDelay, FadeEase);
        var anim = GetComponentInChildren<DOTweenAnimation>();
        if (anim != null)
        {
            anim.DORestart();
        }
        GameObject.Instantiate(RelicSelectionConfirmVfxPrefab, transform);
    }

    /// <summary>Returns TRUE if the input hit this sprite (spesified ray interception)</summary>
    bool RaycastTest(Ray ray)
    {
        var hits = Physics.RaycastAll(ray, float.PositiveInfinity, LayerMask);

        foreach (var hit in hits)
        {
            // Compares against this object itself, so the ray must hit this card's own collider;
            // hits on other objects along the ray are passed over.
            if (hit.collider.gameObject == this.gameObject)
            {
                return true;
            }
        }

        return false;
    }
}

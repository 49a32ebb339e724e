/*
 * Fades a card's shadow sprite between ColorHidden and ColorVisible with DOTween, and turns the
 * renderer off when a hide fade completes. dontTurnItOff lets a Show issued during a hide fade
 * cancel that pending switch-off. OnEnable resets to the hidden color, then shows or disables
 * according to StartHidden.
 */
using UnityEngine;
using DG.Tweening;

public class CardShadow : MonoBehaviour {
    public bool StartHidden;
    public SpriteRenderer ShadowGfx;
    public int SortingLayerOffset;

    public Color ColorVisible;
    public Color ColorHidden;
    public float ColorTweenTime;
    public Ease ColorTweenEase;
    public float ColorTweenDelay;
    private bool dontTurnItOff;

    public void Show()
    {
        ShadowGfx.enabled = true;
        dontTurnItOff = true;
        ShadowGfx.DOColor(ColorVisible, ColorTweenTime)
            .SetEase(ColorTweenEase)
            .SetDelay(ColorTweenDelay);
    }

    public void Hide()
    {
        dontTurnItOff = false;
        ShadowGfx.DOColor(ColorHidden, ColorTweenTime)
            .SetEase(ColorTweenEase)
            .SetDelay(ColorTweenDelay)
            .OnComplete(DisableDisplay);
    }

    public void ChangeOrderInLayer(int orderInLayer)
    {
        // Keeps the shadow at a fixed offset from the card's order; for example, order 10 with
        // offset -1 gives 9.
        ShadowGfx.sortingOrder = orderInLayer + SortingLayerOffset;
    }

    public void SetSortingLayer(string layerName)
    {
        ShadowGfx.sortingLayerName = layerName;
    }

    void OnEnable()
    {
        dontTurnItOff = false;
        ShadowGfx.color = ColorHidden;
        if (!StartHidden)
        {
            Show();
        }
        else
        {
            DisableDisplay();
        }
    }

    private void DisableDisplay()
    {
        if (!dontTurnItOff)
        {
            ShadowGfx.enabled = false;
        }
    }
}

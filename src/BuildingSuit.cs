/*
 * Shows one suit icon on a building and manages its optional working effect. Setup picks the
 * sprite from the card type and either tweens it in from the hidden colour at zero scale or shows
 * it at once; Hide returns it to the hidden colour and also removes the effect. IsUsedNow is set
 * from outside, and StatusVfxRefresh then spawns or destroys the effect to match it.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingSuit : MonoBehaviour
{
    public SpriteRenderer Gfx;
    public Color HiddenCol;
    public Color DefaultCol;
    public float EnteringTime;
    public float EnteringDelay;
    public Ease EnteringEase;
    public float HidingTime;
    public float HidingDelay;
    public Ease HidingEase;

    private Card.Suit suit;
    /// <summary>
    /// Only read by StatusVfxRefresh, so changing it has no visible result until that method is
    /// called.
    /// </summary>
    private bool isUsedNow;

    /// <summary>
    /// Copy of the suit's effect prefab parented to this object; null when none is running or the
    /// config returns no prefab for the suit.
    /// </summary>
    GameObject vfx;

    public Card.Suit Suit
    {
        get { return suit; }
    }

    public bool IsUsedNow
    {
        get { return isUsedNow; }
        set { isUsedNow = value; }
    }


    public void Setup(Card.Type cardType, bool isVfx = true)
    {
        suit = Card.GetSuit(cardType);

        Gfx.sprite = CardsConfig.instance.GetBuildingSuit(suit);

        // анимация
        if (isVfx)
        {
            Gfx.color = HiddenCol;
            Gfx.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

            Gfx.DOColor(DefaultCol, EnteringTime).SetDelay(EnteringDelay).SetEase(EnteringEase);
            Gfx.transform.DOScale(1.0f, EnteringTime).SetDelay(EnteringDelay).SetEase(EnteringEase);
        }
        // мгновенное отображение
        else
        {
            Gfx.color = DefaultCol;
            Gfx.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    public void Hide(bool noVfx = false)
    {
        if (noVfx)
        {
            Gfx.color = HiddenCol;
        }
        else
        {
            Gfx.DOColor(HiddenCol, HidingTime).SetDelay(HidingDelay).SetEase(HidingEase);
        }

        StopWorking();
    }

    public void StatusVfxRefresh()
    {
        if (isUsedNow)
        {
            // Prevents a second effect from being spawned while one is still alive.
            if (vfx == null)
            {
                StartWorking();
            }
        }
        else
        {
            StopWorking();
        }
    }

    void StartWorking()
    {
        GameObject prefab = CardsConfig.instance.GetBuildingSuitVfx(suit);
        if (prefab != null)
        {
            vfx = Instantiate(prefab, transform);
        }
        else
        {
            vfx = null;
        }
    }

    void StopWorking()
    {
        if (vfx != null)
        {
            Destroy(vfx);
            vfx = null;
        }
    }
}

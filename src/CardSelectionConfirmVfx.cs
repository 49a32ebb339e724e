/*
 * On Start, flashes a card's highlight and outline sprites: each is snapped to ColorHidden, tweens
 * to the color it had before Start over 0.2 s, then, delayed by that same 0.2 s, fades back to
 * ColorHidden over 1.2 s. The whole flash takes about 1.4 s.
 */
using DG.Tweening;
using UnityEngine;

public class CardSelectionConfirmVfx : MonoBehaviour
{
    public Color ColorHidden;
    public SpriteRenderer CardHighlight;
    public SpriteRenderer CardOutline;
    private Color ColorOutline;
    private Color ColorHighlight;

    private float FadeOutTime = 1.2f;
    private float FadeInTime = 0.2f;

    public void Destroy()
    {
        Destroy(gameObject);
    }

    // Use this for initialization
    private void Start()
    {
        StartVfx();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void StartVfx()
    {
        //highlight
        ColorHighlight = CardHighlight.color;
        // The starting color is stored before this overwrite, because it is the fade-in target.
        CardHighlight.color = ColorHidden;
        CardHighlight.DOColor(ColorHighlight, FadeInTime).SetEase(Ease.InOutCubic);
        CardHighlight.DOColor(ColorHidden, FadeOutTime).SetEase(Ease.InOutCubic).SetDelay(FadeInTime);

        //outline
        ColorOutline = CardOutline.color;
        CardOutline.color = ColorHidden;
        CardOutline.DOColor(ColorOutline, FadeInTime).SetEase(Ease.InOutCubic);
        CardOutline.DOColor(ColorHidden, FadeOutTime).SetEase(Ease.InOutCubic).SetDelay(FadeInTime);

    }
}

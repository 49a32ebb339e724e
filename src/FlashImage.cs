using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes an overlay image: it turns opaque at once and fades back to transparent. Flash waits
/// FlashDelay first; FlashRaw starts at once.
/// </summary>
public class FlashImage : MonoBehaviour
{
    public Image Image;
    public Color OpaqueColor = Color.white;
    public Color TransparentColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    public float FlashTime = 0.5f;
    public Ease FlashEase = Ease.OutQuad;
    public float FlashDelay;

    Tween flashTween;

    public void Flash()
    {
        FlashStart(FlashDelay);
    }

    public void FlashRaw()
    {
        FlashStart(0.0f);
    }

    private void FlashStart(float delay)
    {
        // A flash that is still running restarts from opaque.
        if (flashTween != null)
        {
            flashTween.Kill();
        }

        Image.color = OpaqueColor;
        flashTween = Image.DOColor(TransparentColor, FlashTime).SetEase(FlashEase).SetDelay(delay);
    }
}

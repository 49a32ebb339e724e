using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides Panel in from its scene position plus HiddenOffset and back out. IsVisible is true only
/// once the panel has fully scrolled in, and turns false as soon as hiding starts.
/// </summary>
public class PanelScroller : MonoBehaviour
{
    public Transform Panel;
    public Vector3 HiddenOffset = new Vector3(0, -1080, 0);
    public float ScrollTime = 0.5f;
    public Ease ShowEase = Ease.OutQuad;
    public Ease HideEase = Ease.InSine;

    public bool IsVisible { get; private set; }

    private Vector3 visiblePosition;

    public void Show()
    {
        IsVisible = false;
        Panel.DOKill();
        Panel.localPosition = visiblePosition + HiddenOffset;
        Panel.DOLocalMove(visiblePosition, ScrollTime).SetEase(ShowEase).OnComplete(() => IsVisible = true);
        AudioManager.Instance.PanelSwooshIn.Play();
    }

    /// <summary>
    /// onHidden may be null; it is called once the panel is out.
    /// </summary>
    public void Hide(Action onHidden)
    {
        IsVisible = false;
        Panel.DOKill();
        Panel.DOLocalMove(visiblePosition + HiddenOffset, ScrollTime).SetEase(HideEase).OnComplete(() =>
        {
            if (onHidden != null)
                onHidden();
        });
        AudioManager.Instance.PanelSwooshOut.Play();
    }

    private void Awake()
    {
        // The position the panel has in the scene is where it rests when shown.
        visiblePosition = Panel.localPosition;
    }
}

/*
 * Fades a UI Image between two colors with DOTween and keeps at most one running tween in
 * fadingTween. FadeInStart goes from opaque to transparent and hides the object when done, while
 * FadeOutStart goes from transparent to opaque and leaves the object shown.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {
	public Image Image;
	public float FadeInTime;
	public Ease FadeInEase;
	public float FadeInDelay;
	public float FadeOutTime;
	public Ease FadeOutEase;
	public float FadeOutDelay;
	public Color TransparentColor;
	public Color OpaqueColor;

	Tween fadingTween;


	public void FadeInStart() {
		FadeInStart(null);
	}

	public void FadeInStart(Action callback) {
		// Killing the running tween first stops an older fade from overwriting the color or hiding
		// the object afterwards.
		if (fadingTween != null) {
			fadingTween.Kill();
		}
		gameObject.SetActive(true);
		Image.color = OpaqueColor;
		fadingTween = Image.DOColor(TransparentColor, FadeInTime)
		.SetEase(FadeInEase)
		.SetDelay(FadeInDelay)
		.OnComplete(() => {
			if (callback != null) {
				callback.Invoke();
			}
			gameObject.SetActive(false);
		});
	}

	public void FadeOutStart(Action callback = null) {
		if (fadingTween != null) {
			fadingTween.Kill();
		}
		gameObject.SetActive(true);
		Image.color = TransparentColor;
		fadingTween = Image.DOColor(OpaqueColor, FadeOutTime)
		.SetEase(FadeOutEase)
		.SetDelay(FadeOutDelay)
		.OnComplete(() => {
			if (callback != null) {
				callback.Invoke();
			}
		});
	}
}

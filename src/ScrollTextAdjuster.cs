/*
 * Sets scrolling text and, if it overflows the viewport, tweens the scroll view back to the top.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(TextMeshProUGUI))]
public class ScrollTextAdjuster : MonoBehaviour {
	public ScrollRect Scroll;
	public float AdjustingTime;
	public Ease AdjustingEase;


	public void SetText(string text) {
		TextMeshProUGUI textComponent = GetComponent<TextMeshProUGUI>();
		textComponent.text = text;
		// A negative difference means the text is taller than the viewport, for example 300 of
		// text in a 200 viewport.
		if (Scroll.viewport.rect.height - textComponent.preferredHeight < 0) {
			Scroll.DONormalizedPos(new Vector2(0f, 1f), AdjustingTime).SetEase(AdjustingEase);
		}
	}
}

/*
 * Each time the object is enabled, writes the localized Term, run through TextUtils.Parse, into
 * the TextMeshPro text.
 */
using I2.Loc;
using TMPro;
using UnityEngine;


[RequireComponent(typeof(TextMeshProUGUI))]
public class TextSetter : MonoBehaviour {
	public LocalizedString Term;


	private void OnEnable() {
		TextMeshProUGUI textComponent = GetComponent<TextMeshProUGUI>();
		textComponent.text = TextUtils.Parse(Term);
	}
}

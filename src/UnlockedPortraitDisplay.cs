/*
 * Shows a portrait item's sprite and switches its own GameObject on or off.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.UI;

#endregion //Using Directives

public class UnlockedPortraitDisplay : MonoBehaviour
{
	public Image Gfx;

	public void Activate(ProfileItem portrait)
	{
		Gfx.sprite = portrait.Gfx;
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Writes the profile's next title into this component's localized text by replacing TitleTag with
 * the translated term. The text is blanked when there is no profile, no translation, or no next
 * title.
 */
#region Using Directives

using TMPro;
using UnityEngine;
using I2.Loc;

#endregion //Using Directives

public class ProfileTitleNextDisplay : ProfileListener
{
	public string TitleTag;

	protected override void OnProfileDataChange()
	{
		Refresh();
	}

	protected override void OnFrameFlash()
	{
		
	}

	protected override void OnPortraitFlash()
	{
		
	}

	public void OnModifyLocalization()
	{
		Refresh();
	}

	private void Refresh()
	{
		if (Profile != null && !string.IsNullOrEmpty(Localize.MainTranslation))
		{
			string nextTitleTerm = Profile.TitleTermNext;

			if (!string.IsNullOrEmpty(nextTitleTerm))
			{
				Localize.MainTranslation = Localize.MainTranslation.Replace(TitleTag, ScriptLocalization.Get(nextTitleTerm));
				return;
			}
		}

		// This is reached by every case that does not return early.
		Localize.MainTranslation = string.Empty;
	}
}

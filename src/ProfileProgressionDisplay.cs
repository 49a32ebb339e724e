#region Using Directives

using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion //Using Directives

/// <summary>
/// Shows level progress on a slider and the XP text; ignores flash events.
/// </summary>
public class ProfileProgressionDisplay : ProfileListener
{
	public Slider	Progression;			//Progression slider
	public TextMeshProUGUI XpCurrentTxt;			//Current XP text

	protected override void OnProfileDataChange()
	{
		Refresh();
	}

	protected override void OnFrameFlash()
	{
		//No frame
	}

	protected override void OnPortraitFlash()
	{
		//No portrait
	}

	//Refresh everything on this display
	private void Refresh()
	{
		if (Profile != null)
		{
			if (Progression != null)
			{
				Progression.value = Profile.GetLevelProgression();
			}

			XpLabelRefresh();
		}
	}

	//Refresh XP text in this display
	private void XpLabelRefresh()
	{
		if (XpCurrentTxt != null)
		{
			// Needs a ProfilesManager in the scene; Instance is null otherwise.
			XpCurrentTxt.text = ProfilesManager.Instance.Titles.LevelProgressionTextGenerate(Profile.Xp);
		}
	}
}

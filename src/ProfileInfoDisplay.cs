#region Using Directives

using TMPro;
using UnityEngine;
using I2.Loc;

#endregion //Using Directives

/// <summary>
/// Shows one profile's nick, title and avatar, and plays the frame and portrait flashes the profile
/// raises.
/// </summary>
public class ProfileInfoDisplay : ProfileListener
{
	public TextMeshProUGUI	Nick;				//Used for displaying Profile's name
	public Localize		Title;				//Used for displaying title of the Profile
	public AvatarController Avatar;				//Avatar Controller of displayed Player
	public FlashImage	FrameFlash;			//Avatar Frame flash assigned to Player
	public FlashImage	PortraitFlash;			//Avatar portrait flash used in player display

	/// <summary>
	/// Goes through the Profile setter, so events move from the old profile to the new one before
	/// the refresh.
	/// </summary>
	public void SetPlayerProfile( Profile profile )
	{
		Profile = profile;
		Refresh();
	}

	//Activate this Player info display, so it will be visible on screen
	public void Activate()
	{
		gameObject.SetActive(true);
	}

	//Deactivate this Player info display, and hide it
	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	protected override void OnProfileDataChange()
	{
		Refresh();
	}

	protected override void OnFrameFlash()
	{
		if (FrameFlash != null)
		{
			FrameFlash.Flash();
		}
	}

	protected override void OnPortraitFlash()
	{
		if (PortraitFlash != null)
		{
			PortraitFlash.Flash();
		}
	}

	//Refresh content of this display
	private void Refresh()
	{
		// With no profile nothing is cleared, so the last shown values stay on screen.
		if (Profile != null)
		{
			if (Avatar!=null)
			{
				Avatar.Setup(Profile);
			}

			if (Nick != null)
			{
				Nick.text = Profile.Nick;
			}

			if (Title != null)
			{
				Title.SetTerm(Profile.TitleTerm);
			}
		}
	}
}

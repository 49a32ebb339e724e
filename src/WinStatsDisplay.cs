/*
 * Shows games played and games won against one opponent as localized text, and the win ratio on a
 * slider.
 */
#region Using Directives

using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

#endregion //Using Directives

public class WinStatsDisplay : MonoBehaviour
{
	public Profile Profile;
	public Profile Opponent;

	public string GamesTag;
	public string WinsTag;

	public Slider WinsBar;

	public void Refresh()
	{
		RefreshLabel();

		// The ratio lies between 0 and 1, which matches a slider using those bounds.
		WinsBar.value = Profile.GetStatsForOpponent(Opponent.Id).Ratio;
	}

	public void OnModifyLocalization()
	{
		RefreshLabel();
	}

	private void RefreshLabel()
	{
		// The GamesTag and WinsTag placeholders are replaced only when there is a translation and
		// the profile exists and is created; otherwise the text is blanked.
		if (!string.IsNullOrEmpty(Localize.MainTranslation) && Profile != null && Profile.IsCreated)
		{
			ProfileStatsData.StatsForOpponent stats = Profile.GetStatsForOpponent(Opponent.Id);

			Localize.MainTranslation = Localize.MainTranslation.Replace(GamesTag, stats.GamesPlayed.ToString());
			Localize.MainTranslation = Localize.MainTranslation.Replace(WinsTag, stats.Wins.ToString());
		}
		else
		{
			Localize.MainTranslation = string.Empty;
		}
	}
}

/*
 * Shows a created profile's win statistics and its first two quest slots, and refreshes whenever
 * the viewer is enabled.
 */
#region Using Directives

using UnityEngine;

#endregion //Using Directives


	public class ProfileViewer : MonoBehaviour
	{
		public Profile Profile;

		public QuestDisplay Slot0;
		public QuestDisplay Slot1;

		public void Refresh()
		{
			// Assumes Profile is set and QuestSlots holds at least two entries.
			if (Profile.IsCreated)
			{
				StatsRefresh();

				Slot0.Activate(Profile.QuestSlots[0]);
				Slot1.Activate(Profile.QuestSlots[1]);
			}
		}

		private void OnEnable()
		{
			Refresh();
		}

		private void StatsRefresh()
		{
			// By default this skips inactive children.
			WinStatsDisplay[] winStats = GetComponentsInChildren<WinStatsDisplay>();

			foreach (WinStatsDisplay w in winStats)
			{
				w.Refresh();
			}
		}
	}

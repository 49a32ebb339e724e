/*
 * Serialized configuration for one quest: its id, whether progress is shown, and a list of
 * per-level entries. Each entry holds a base gold reward, a description term, a sprite and the
 * progress needed to finish that level.
 */
#region Using Directives

using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

#endregion //Using Directives

[System.Serializable]
public class QuestInfo
{
	[System.Serializable]
	public class LevelInformation
	{
		[SerializeField]
		private int				rewardGold;
		[SerializeField]
		private LocalizedString	descriptionTerm;
		[SerializeField]
		private Sprite			gfx;

		[SerializeField]
		private int				progressMax = 1;

		public string			DescriptionTerm { get { return descriptionTerm; } }
		public Sprite			Gfx { get { return gfx; } }
		public int				RewardGold { get { return rewardGold; } }
		public int				ProgressMax { get { return progressMax; } }

		public int CalculateReward( int profileLevel )
		{
			// The reward scales linearly, with level 0 earning the base amount. For example, level
			// 4 with a base of 50 gives 250.
			return (profileLevel + 1) * RewardGold;
		}
	}

	#region Fields And Properties

	[SerializeField]
	private int id;
	[SerializeField]
	private bool isProgressVisible;

	[SerializeField]
	private List<LevelInformation> levelInfo;

	public int Id										{ get { return id; } }
	public bool IsProgressVisible						{ get { return isProgressVisible; } }
	public int Levels									{ get { return levelInfo.Count; } }

	#endregion //Fields And Properties

	public LevelInformation LevelInfo( int level )
	{
		// The level is a zero-based index; values outside 0 to Levels minus 1 throw.
		return levelInfo[level];
	}
}

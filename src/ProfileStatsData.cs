/*
 * Keeps game and win counters for each opponent profile id, from which a win ratio is derived.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion //Using Directives

[Serializable]
public class ProfileStatsData
{
	public class StatsForOpponent
	{
		public int GamesPlayed;
		public int Wins;
		public int OpponentProfileId;

		public float Ratio
		{
			get
			{
				// Example: 3 wins in 4 games gives 0.75. With zero games the result is 0, which
				// avoids dividing by zero.
				return GamesPlayed > 0
					? (float) Wins / GamesPlayed
					: 0f;
			}
		}

		public void GameAdd(bool isWon)
		{
			++GamesPlayed;

			if (isWon)
			{
				++Wins;
			}
		}
	}

	public List<StatsForOpponent> Stats = new List<StatsForOpponent>();

	//Setup this profile to default
	public void GenerateDefault(Profile[] possibleOpponents)
	{
		// Replaces any earlier list, giving each opponent an entry with zero games.
		Stats = new List<StatsForOpponent>();

		foreach (Profile o in possibleOpponents)
		{
			StatsForOpponent s = new StatsForOpponent {OpponentProfileId = o.Id};
			Stats.Add(s);
		}
	}

	public StatsForOpponent GetStatsForOpponent(int opponentProfileId)
	{
		StatsForOpponent stats = Stats.FirstOrDefault(x => x.OpponentProfileId == opponentProfileId);

		// Unknown ids get a zero entry that is added to the list, so this never returns null.
		if (stats == null)
		{
			stats = new StatsForOpponent {OpponentProfileId = opponentProfileId};
			Stats.Add(stats);
		}
	
		return stats;
	}
}

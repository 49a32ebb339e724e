/*
 * Each pool draws quest ids without repeats until it runs out, then refills from the config list.
 * It also keeps a lifetime count of completions for each quest id.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion //Using Directives


[Serializable]
public class ProfileQuestsPoolData
{
	public class QuestCompletionInfo
	{
		public int	Id;
		public int	CompletedTimes;
	}

	public QuestsPoolTag		PoolTag;
	public List<int>			PoolOfAvailableQuestsIds = new List<int>();
	public List<QuestCompletionInfo>	CompletionCounterLifetime = new List<QuestCompletionInfo>();

	public void ResetAvailableQuests()
	{
		// Clearing first makes this a full refill rather than an append; ids keep the config's
		// order.
		PoolOfAvailableQuestsIds.Clear();
		QuestsPool pool = QuestsConfig.Instance.GetPool(PoolTag);

		foreach (QuestInfo questInfo in pool.AllQuestsInfo)
		{
			PoolOfAvailableQuestsIds.Add(questInfo.Id);
		}
	}

	/// <summary>
	/// Example: with ids [3, 7, 9] and a roll of 1, this returns 7 and leaves [3, 9]. After the
	/// third draw the list is empty, so the next call refills it first.
	/// </summary>
	public int RollAndPopQuestId()
	{
		if (PoolOfAvailableQuestsIds.Count == 0)
		{
			ResetAvailableQuests();
		}

		int index = UnityEngine.Random.Range(0, PoolOfAvailableQuestsIds.Count);
		int questId = PoolOfAvailableQuestsIds[index];
		PoolOfAvailableQuestsIds.Remove(questId);
		return questId;
	}

	public void Complete(int questId)
	{
		// The first completion adds an entry with a count of 1; later completions increment that
		// entry.
		QuestCompletionInfo info = CompletionCounterLifetime.FirstOrDefault(x => x.Id == questId);

		if (info!=null)
		{
			++info.CompletedTimes;
		}
		else
		{
			QuestCompletionInfo newInfo = new QuestCompletionInfo {Id = questId, CompletedTimes = 1};
			CompletionCounterLifetime.Add(newInfo);
		}
	}

	public int GetCompletedTimes( int questId )
	{
		QuestCompletionInfo info = CompletionCounterLifetime.FirstOrDefault(x => x.Id == questId);

		if (info!=null)
		{
			return info.CompletedTimes;
		}

		// A quest that was never completed reports 0.
		return 0;
	}
}

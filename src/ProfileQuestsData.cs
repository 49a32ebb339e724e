/*
 * Holds a profile's quest slots and its per-pool quest state. GenerateDefault creates a Single
 * slot, a Gather slot and one pool for each QuestsPoolTag value, filling each pool from
 * QuestsConfig, so that config must already be reachable.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion //Using Directives


[Serializable]
public class ProfileQuestsData
{
	public List<QuestSlot>				Slots = new List<QuestSlot>();
	public List<ProfileQuestsPoolData>	Pools = new List<ProfileQuestsPoolData>();

	/// <summary>
	/// Appends without clearing, so a second call adds duplicate slots and pools.
	/// </summary>
	public void GenerateDefault()
	{
		QuestSlot slotSingle = new QuestSlot();
		slotSingle.Init(QuestsPoolTag.Single);
		Slots.Add(slotSingle);

		QuestSlot slotGather = new QuestSlot();
		slotGather.Init(QuestsPoolTag.Gather);
		Slots.Add(slotGather);

		foreach (QuestsPoolTag tag in Enum.GetValues(typeof(QuestsPoolTag)))
		{
			ProfileQuestsPoolData pool = new ProfileQuestsPoolData {PoolTag = tag};
			pool.ResetAvailableQuests();
			Pools.Add(pool);
		}
	}

	public ProfileQuestsPoolData GetPool(QuestsPoolTag poolTag)
	{
		// Returns null when no pool has the tag.
		return Pools.FirstOrDefault(x => x.PoolTag == poolTag);
	}
}

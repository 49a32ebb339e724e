/*
 * Scene-level singleton that holds the quest pools and resolves a pool, quest id and level to that
 * level's configuration.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion //Using Directives

public class QuestsConfig: MonoBehaviour
{
	[SerializeField]
	private List<QuestsPool> pools;

	private static QuestsConfig instance;

	public static QuestsConfig Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}

			instance = FindObjectOfType<QuestsConfig>();

			return instance;
		}
	}

	public QuestsPool GetPool(QuestsPoolTag poolTag)
	{
		return pools.FirstOrDefault(x => x.PoolTag == poolTag);
	}

	public QuestInfo.LevelInformation GetQuestLevelInfo(QuestsPoolTag poolTag, int questId, int level)
	{
		// A missing pool causes a NullReferenceException here, because GetPool returns null.
		return GetPool(poolTag).GetQuestInfo(questId).LevelInfo(level);
	}
}

/*
 * Serialized config for one tagged pool of quests, looked up by id. GetQuestInfo yields the type's
 * default when no entry matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class QuestsPool
{
    [SerializeField]
    QuestsPoolTag poolTag;
    [SerializeField]
    List<QuestInfo> questsInfo;

    public QuestsPoolTag PoolTag => poolTag;
    public QuestInfo GetQuestInfo(int questId) => questsInfo.FirstOrDefault(x => x.Id == questId);
    public List<QuestInfo> AllQuestsInfo => questsInfo;
}

/*
 * Tracks one quest's progress within a pool. Init must set the pool tag before Assign, which reads
 * ProgressMax from that pool's config, and DoProgress advances Progress and notifies linked
 * callbacks.
 */
using System;
using UnityEngine;

public class QuestSlot
{
    public int Id = -1;
    public int Level;
    public int Progress;
    public int ProgressMax;

    public int ProgressSnaphot;
    public QuestsPoolTag PoolTag;

    private Action OnProgress;

    public bool IsQuestActive => Id >= 0;
    public bool IsCompleted => Id >= 0 && Progress == ProgressMax;
    /// <summary>
    /// True once Progress has passed the value saved by DoProgressSnapshot, e.g. snapshot 2 and
    /// progress 3.
    /// </summary>
    public bool IsProgress => Progress > ProgressSnaphot;

    public void Init(QuestsPoolTag poolTag)
    {
        PoolTag = poolTag;
        Id = -1;
        Level = 0;
        Progress = ProgressSnaphot = 0;
    }

    public void Assign(int questId, int level)
    {
        Id = questId;
        Level = level;
        Progress = ProgressSnaphot = 0;
        ProgressMax = (questId >= 0) ? QuestsConfig.Instance.GetPool(PoolTag).GetQuestInfo(Id).LevelInfo(level).ProgressMax : 0;
    }

    public void DoProgressSnapshot()
    {
        ProgressSnaphot = Progress;
    }

    public bool DoProgress(int amount = -1)
    {
        if (Progress < ProgressMax)
        {
            // A negative amount completes the quest at once; otherwise the sum is capped, e.g. 4 +
            // 5 with max 6 gives 6.
            Progress = (amount < 0) ? ProgressMax : Mathf.Min(Progress + amount, ProgressMax);
            OnProgress?.Invoke();
            return true;
        }
        return false;
    }

    public void LinkProgressAction(Action OnProgress)
    {
        this.OnProgress += OnProgress;
    }

    public void UnlinkProgressAction(Action OnProgress)
    {
        this.OnProgress -= OnProgress;
    }
}

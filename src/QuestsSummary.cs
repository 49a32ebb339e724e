using System;
using UnityEngine;

/// <summary>
/// End-of-game quests screen of the active player profile. It opens only when a quest moved since
/// the game started, is done or a slot is free. The first tap pays finished quests and rolls new
/// ones into done or free slots; the next tap closes it and fires QuestSummaryEnded.
/// </summary>
public class QuestsSummary : MonoBehaviour
{
    public QuestDisplay[] Slots;                // One display per quest slot, in slot order
    public Action QuestSummaryEnded;

    private Profile profile;
    private bool isProcessed;

    public void Activate()
    {
        profile = ProfilesManager.Instance.ActivePlayerProfile;
        isProcessed = false;

        if (!profile.IsQuesting || !profile.QuestSlots.Exists(x => x.IsProgress || x.IsCompleted || !x.IsQuestActive))
        {
            QuestSummaryEnded();
            return;
        }

        Refresh();
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void OnTap()
    {
        if (!isProcessed && profile.QuestSlots.Exists(x => x.IsCompleted || !x.IsQuestActive))
        {
            isProcessed = true;

            // An active quest that is not done is left as it is.
            for (int i = 0; i < profile.QuestSlots.Count; ++i)
            {
                profile.QuestProcess(i);
            }

            Refresh();
            return;
        }

        Deactivate();
        QuestSummaryEnded();
    }

    private void Refresh()
    {
        for (int i = 0; i < Slots.Length; ++i)
        {
            Slots[i].Activate(profile.QuestSlots[i]);
        }
    }
}

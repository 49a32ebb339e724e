using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD log of one map side: a LogEntryController row per building on the player's table,
/// relics included, stacked EntryOffsetY apart. Rows slide in on Show and out on Hide.
/// </summary>
public class TableInformation : MonoBehaviour
{
    public GameObject logEntryPrefab;
    [Header("Layout")]
    public float EntryOffsetY = -60f;

    private List<LogEntryController> entries = new List<LogEntryController>();

    public void Flush()
    {
        foreach (LogEntryController entry in entries)
        {
            entry.Remove();
        }
        entries.Clear();
    }

    /// <summary>
    /// Rebuilds the rows from the table read with isExcludingCurrentMove, the same flag the
    /// caller used for the player's scoreInfoCurrent. Rows start hidden until Show.
    /// </summary>
    public void RefreshClean(PlayerController player, bool isExcludingCurrentMove)
    {
        Flush();
        foreach (Card card in player.GetTableWithRelicsCopy(isExcludingCurrentMove))
        {
            EntrySpawn(player, card);
        }
    }

    /// <summary>
    /// Drops rows whose card left the table (an undone move), adds rows for cards that have none,
    /// and updates working state and score of every row from the player's scoreInfoCurrent.
    /// </summary>
    public void Refresh(PlayerController player, bool isVfx)
    {
        List<Card> table = player.GetTableWithRelicsCopy(false);
        for (int i = entries.Count - 1; i >= 0; --i)
        {
            Card.Type type = entries[i].CardType;
            if (!table.Exists(card => card.type == type))
            {
                entries[i].Remove();
                entries.RemoveAt(i);
            }
        }

        foreach (Card card in table)
        {
            if (!entries.Exists(entry => entry.CardType == card.type))
                EntrySpawn(player, card);
        }

        for (int i = 0; i < entries.Count; ++i)
        {
            int type = (int)entries[i].CardType;
            entries[i].transform.localPosition = new Vector3(0, i * EntryOffsetY, 0);
            entries[i].StatusUpdate(player.scoreInfoCurrent.CardsWorking[type], player.scoreInfoCurrent.CardScores[type], isVfx, isVfx);
        }
    }

    /// <summary>
    /// A card is added only while its player is on turn, when the log is shown, so its row slides
    /// in at once.
    /// </summary>
    public void CardAdd(PlayerController player, Card card)
    {
        EntrySpawn(player, card).AnimateShow();
    }

    public int GetEntriesNumber(bool isVisibleOnly = false)
    {
        return isVisibleOnly ? entries.FindAll(entry => entry.isVisible).Count : entries.Count;
    }

    public LogEntryController GetEntry(int id)
    {
        return entries[id];
    }

    public void Show()
    {
        for (int i = 0; i < entries.Count; ++i)
        {
            entries[i].AnimateShow(entries[i].EnteringDelay + i * entries[i].EnteringDelayDelta);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < entries.Count; ++i)
        {
            entries[i].AnimateHide(entries[i].EnteringDelay + i * entries[i].EnteringDelayDelta);
        }
    }

    private LogEntryController EntrySpawn(PlayerController player, Card card)
    {
        LogEntryController entry = Instantiate(logEntryPrefab, transform).GetComponent<LogEntryController>();
        entry.transform.localPosition = new Vector3(0, entries.Count * EntryOffsetY, 0);
        entry.Init(card, player.scoreInfoCurrent.CardsWorking[(int)card.type], player.scoreInfoCurrent.CardScores[(int)card.type]);
        entries.Add(entry);
        return entry;
    }
}

using System;
using UnityEngine;
using TMPro;

/// <summary>
/// The panel between rounds: both players, their score of every finished round and their totals.
/// A tap once it has scrolled in scrolls it out, then RoundSummaryEnded fires.
/// </summary>
public class RoundSummary : MonoBehaviour
{
    public ProfileInfoDisplay playerMainInfo;
    public ProfileInfoDisplay opponentInfo;
    /// <summary>
    /// One row per round, RoundsMax in all.
    /// </summary>
    public UIRoundScore[] RoundScores;
    public TextMeshProUGUI playerMainTotal;
    public TextMeshProUGUI opponentTotal;
    public Action RoundSummaryEnded;

    /// <summary>
    /// Reads the scores RoundFinalize has just stored for this round.
    /// </summary>
    public void Activate(int round, PlayerController playerMain, PlayerController opponent)
    {
        gameObject.SetActive(true);

        playerMainInfo.SetPlayerProfile(playerMain.profile);
        opponentInfo.SetPlayerProfile(opponent.profile);
        for (int i = 0; i < RoundScores.Length; ++i)
        {
            RoundScores[i].Show(i <= round, playerMain.ScoreForRound[i], opponent.ScoreForRound[i]);
        }
        playerMainTotal.text = playerMain.GetScoreTotal().ToString() + GlobalConfig.Instance.TagPoints;
        opponentTotal.text = opponent.GetScoreTotal().ToString() + GlobalConfig.Instance.TagPoints;

        GetComponent<PanelScroller>().Show();
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Taps are ignored until the panel has finished scrolling in, and while it scrolls out.
    /// </summary>
    public void OnTap()
    {
        PanelScroller scroller = GetComponent<PanelScroller>();
        if (!scroller.IsVisible)
            return;

        scroller.Hide(() => RoundSummaryEnded());
    }
}

/*
 * Shows the end-of-game panel and steps through it one tap at a time. Activate records the result
 * on both profiles, saves the winner's level and XP, and shows either the winner or both drawn
 * players. OnTap then moves from the result to an XP progress screen when XP is awarded, and then
 * to a max-level message when that XP reached the top level. Each step hides the current panel and
 * acts in its hide callback. Every path ends with Deactivate followed by GameSummaryEnded.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class GameSummary : MonoBehaviour
{
    private enum State { winInfo, xpInfo, endGameCongrats };

    public GameObject Content;
    public GameObject MaxLevelCongratsMessage;
    public ProfileInfoDisplay winnerInfo;
    public ProfileInfoDisplay drawOpponentInfo;
    public GameObject winnerText;
    public GameObject drawText;
    public GameObject winnerBanner;
    public ProgressSummary ProgressSummary;
    public System.Action GameSummaryEnded;

    private State state;
    private Profile winnerProfile;
    private Profile opponentProfile;
    private bool isDraw;
    /// <summary>
    /// Set in Activate before GameFinalize runs, so these hold the winner's values from before the
    /// game was recorded; ProgressSummary starts its display from oldWinnersXp.
    /// </summary>
    private int oldWinnersLevel;
    private int oldWinnersXp;

    public void Activate(Profile winnerProfile, Profile opponentProfile, bool isDraw)
    {
        this.winnerProfile = winnerProfile;
        oldWinnersLevel = winnerProfile.Level;
        oldWinnersXp = winnerProfile.Xp;
        this.opponentProfile = opponentProfile;
        this.isDraw = isDraw;
        state = State.winInfo;

        MaxLevelCongratsMessage.SetActive(false);
        ProgressSummary.Deactivate();
        GameFinalize();

        Content.SetActive(true);
        gameObject.SetActive(true);

        winnerInfo.SetPlayerProfile(winnerProfile);
        if (isDraw)
        {
            drawText.SetActive(true);
            winnerText.SetActive(false);
            winnerBanner.SetActive(false);
            drawOpponentInfo.SetPlayerProfile(opponentProfile);
            drawOpponentInfo.Activate();
            AudioManager.Instance.Draw.Play(0.25f);
        }
        else
        {
            drawText.SetActive(false);
            winnerText.SetActive(true);
            winnerBanner.SetActive(true);
            // A winner whose profile cannot progress hears the Lose sound instead of the Win
            // sound.
            if (winnerProfile.IsProgressPossible)
                AudioManager.Instance.Win.Play(0.25f);
            else
                AudioManager.Instance.Lose.Play(0.25f);

            drawOpponentInfo.Deactivate();
        }

        GetComponent<PanelScroller>().Show();
    }

    public void Deactivate()
    {
        Content.SetActive(false);
        MaxLevelCongratsMessage.SetActive(false);
        ProgressSummary.Deactivate();

        gameObject.SetActive(false);
    }

    public void OnTap()
    {
        switch (state)
        {
            case State.winInfo:
                // Taps are ignored until the PanelScroller reports the panel as visible.
                if (!GetComponent<PanelScroller>().IsVisible)
                    break;

                XpProcessOrExit();
                break;

            case State.xpInfo:
                CongratsShowOrExit();
                break;

            case State.endGameCongrats:
                MaxLevelCongratsMessage.SetActive(false);
                Deactivate();
                GameSummaryEnded();
                break;
        }
    }

    private void GameFinalize()
    {
        // The winner gets true only when the game is not a draw, and the opponent always gets
        // false, so in a draw neither side is credited with a win.
        winnerProfile.GameEnded(!isDraw, opponentProfile.Id);
        opponentProfile.GameEnded(false, winnerProfile.Id);
    }

    private void XpProcessOrExit() 
    {
        // XP is awarded only if the winner can still progress and the opponent's reward for this
        // outcome is positive; for example, a draw against a profile with XpRewardDraw 0 goes
        // straight to SummaryEnd.
        if (winnerProfile.IsProgressPossible && (isDraw && opponentProfile.XpRewardDraw > 0 || !isDraw && opponentProfile.XpRewardWin > 0))
        {
            int earnedXp = isDraw ? opponentProfile.XpRewardDraw : opponentProfile.XpRewardWin;
            // The level is read again just before XpEarn, so CongratsShowOrExit can tell whether
            // this award raised it.
            oldWinnersLevel = winnerProfile.Level;
            winnerProfile.XpEarn(earnedXp);
            state = State.xpInfo;

            GetComponent<PanelScroller>().Hide(() =>
            {
                Content.SetActive(false);
                ProgressSummary.Activate(winnerProfile, oldWinnersXp, earnedXp, oldWinnersLevel);
            });
            return;
        }

        SummaryEnd();
    }

    private void CongratsShowOrExit()
    {
        ProgressSummary.Hide(() =>
        {
            // Example: if the award takes the winner from level 9 to 10 and 10 is the top level,
            // the message stays up and the next tap ends the summary; a level-up that stays below
            // the top ends at once.
            if (oldWinnersLevel < winnerProfile.Level && winnerProfile.IsLevelMax)
            {
                state = State.endGameCongrats;
                MaxLevelCongratsMessage.SetActive(true);
            }
            else
            {
                Deactivate();
                GameSummaryEnded();
            }
        });
    }

    private void SummaryEnd()
    {
        GetComponent<PanelScroller>().Hide(() =>
        {
            Deactivate();
            GameSummaryEnded();
        });
    }
}

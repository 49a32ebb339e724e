/*
 * Drives the in-game HUD for each map side, using the side number from 0 to PlayersNumber - 1 as
 * the index into Info. Flush, RefreshRound and Restore reset the round label and player profiles
 * and redraw the table entries and scores without effects, while Refresh updates them with
 * optional effects. Show and Hide slide the table panels in or out and play a HUD sound only when
 * some entries exist.
 */
using UnityEngine;
using TMPro;

public class HudController : MonoBehaviour {
    public GameplayController gameplay;
    public TextMeshProUGUI roundCounter;

    public BuildingDetails buildingDetails;
    public GameObject roundIntroTextPosition;
    public GameObject roundIntroTextPrefab;

    /// <summary>
    /// One entry per map side; the array needs at least PlayersNumber elements, because every loop
    /// indexes it up to that count.
    /// </summary>
    public PlayerInfo[] Info;
    [System.Serializable]
    public struct PlayerInfo
    {
        public TableInformation TableInfo;
        public ProfileInfoDisplay ProfileInfo;
        public ScoreCounter Score;
    }

    public void SetupInfo() {
        for (int i = 0; i < GameplayController.PlayersNumber; ++i) {
            SetupInfo(i);
        }
    }
    public void Flush() {
        RefreshRoundInfo();
        for (int i = 0; i < GameplayController.PlayersNumber; ++i)
        {
            SetupInfo(i);
            Info[i].TableInfo.Flush();
        }
    }
    public void RefreshRound() {
        RefreshRoundInfo();
        for (int i = 0; i < GameplayController.PlayersNumber; ++i)
        {
            SetupInfo(i);
            // RefreshClean with false, and SetScore with both flags false, redraw the current
            // state with no vfx, pulse or delay.
            Info[i].TableInfo.RefreshClean(gameplay.PlayerByMapSide(i), false);
            Info[i].Score.SetScore(gameplay.PlayerByMapSide(i).ScoreCurrent, false, false);
        }
    }
    public void Refresh(bool isVfx = true) {
        for (int i = 0; i < GameplayController.PlayersNumber; ++i)
        {
            Info[i].TableInfo.Refresh(gameplay.PlayerByMapSide(i), isVfx);
            // isVfx controls both the pulse and the delay of the score counter, so a changed score
            // pulses once the delay has passed.
            Info[i].Score.SetScore(gameplay.PlayerByMapSide(i).ScoreCurrent, isVfx, isVfx);
        }
    }
    public void Restore(int playerActiveId)  {
        RefreshRoundInfo();
        for (int i = 0; i < GameplayController.PlayersNumber; ++i)
        {
            SetupInfo(i);
            Info[i].TableInfo.RefreshClean(gameplay.PlayerByMapSide(i), false);
            Info[i].Score.SetScore(gameplay.PlayerByMapSide(i).ScoreCurrent, false, false);
        }
    }

    public void AddCard(PlayerController player, Card card)
    {
        // The player's MapSide chooses which panel receives the card.
        Info[player.MapSide].TableInfo.CardAdd(player, card);
    }

    public void BuildingDetailsShow(Card.Type type, GameObject anchor) {
        buildingDetails.Show(type, anchor);
    }
    public void BuildingDetailsHide() {
        buildingDetails.Hide();
    }
    public void RoundIntroTextShow() {
        // Each call spawns a new intro text under the anchor, and that text destroys itself when
        // its animation ends.
        Instantiate(roundIntroTextPrefab, roundIntroTextPosition.transform);
    }
    public void Show() {
        int totalCardsCount = 0; // to avoid playing hud SFX with 0 cards
        for (int i = 0; i < GameplayController.PlayersNumber; ++i)
        {
            totalCardsCount += Info[i].TableInfo.GetEntriesNumber();
            Info[i].TableInfo.Show();
        }

        // With no table entries on any side, the panels still show or hide but the sound is
        // skipped.
        if (totalCardsCount > 0)
            AudioManager.Instance.HudEntering.Play();
    }
    public void Hide() {
        int totalCardsCount = 0; // to avoid playing hud SFX with 0 cards
        for (int i = 0; i < GameplayController.PlayersNumber; ++i)
        {
            totalCardsCount += Info[i].TableInfo.GetEntriesNumber(true);
            Info[i].TableInfo.Hide();
        }

        if (totalCardsCount > 0)
            AudioManager.Instance.HudExiting.Play();
    }

    void SetupInfo(int mapSide)
    {
        Info[mapSide].ProfileInfo.SetPlayerProfile(gameplay.PlayerByMapSide(mapSide).profile);
    }
    void RefreshRoundInfo()
    {
        I2.Loc.Localize counterLocalizer = roundCounter.GetComponent<I2.Loc.Localize> ();
        string roundCounterTerm;
        // Rounds 0, 1 and 2 get the three round terms; any other value falls back to the first
        // round's term.
        switch (GameplayController.Instance.Round) {
            case 0:
                roundCounterTerm = "UI/UI_HUD_ROUND_1";
                break;
            case 1:
                roundCounterTerm = "UI/UI_HUD_ROUND_2";
                break;
            case 2:
                roundCounterTerm =  "UI/UI_HUD_ROUND_3";
                break;
            default:
                roundCounterTerm = "UI/UI_HUD_ROUND_1";
                break;
        }
        counterLocalizer.SetTerm(roundCounterTerm);
    }
}

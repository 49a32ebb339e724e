/*
 * Runs a two-player match as a state machine over GameplayState. ActionInit starts the work for
 * the current state and then runs ActionProcess, which waits until an event handler, timer or
 * summary sets isActionDone. It then picks the next state, autosaves and calls ActionInit again,
 * until GameExit stops the loop. The players array, deck and GameplayControl (round, turn, active
 * player and state) are shared by every step and are written to the autosave. LeanTouch input is
 * passed on through static events, filtered by the current state and by any tutorial message on
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;
using Lean.Touch;

public class GameplayController : MonoBehaviour
{
    /// <summary>
    /// Other code finds the other player as 1 - id, so this value must stay 2.
    /// </summary>
    public static int PlayersNumber = 2;
    public static int RoundsTotal { get { return GameplayControl.RoundsMax; } }

    public MapController map;
    public CountryController[] Countries;
    public HudController Hud;
    public GameObject playerPrefab;
    public GameSummary gameSummary;
    public RoundSummary roundSummary;
    public QuestsSummary QuestsSummary;
    public RoundOutroController roundOutro;
    public TurnSummaryController TurnSummary;
    public TutorialDisplay tutorialDisplay;
    [Header("Appearance")]
    public float RoundIntroTime = 5;
    public float RoundWipeTime = 4;
    public float SwitchingTime = 6;
    public float TurnEndingAutoTime = 2;

    public int Round { get { return control.Round; } }
    public bool IsTutorialEnabled { get { return isTutorialEnabled; } }
    public bool IsTutorialActive { get { return tutorialDisplay.IsActive; } }

    /// <summary>
    /// The Gameplay variants fire only during PlayerTurn or TurnEnding (taps only during
    /// PlayerTurn). The plain variants fire in any state. Neither fires while a tutorial message is
    /// shown.
    /// </summary>
    public static System.Action<LeanFinger> OnFingerDownGameplay;
    public static System.Action<LeanFinger> OnFingerSetGameplay;
    public static System.Action<LeanFinger> OnFingerUpGameplay;
    public static System.Action<LeanFinger> OnFingerTapGameplay;
    public static System.Action<LeanFinger> OnFingerDown;
    public static System.Action<LeanFinger> OnFingerSet;
    public static System.Action<LeanFinger> OnFingerUp;
    public static System.Action<LeanFinger> OnFingerTap;

    /// <summary>
    /// Found in the scene on first use and cached after that.
    /// </summary>
    public static GameplayController Instance
    {
        get
        {
            if (instance != null)
                return instance;

            instance = FindObjectOfType<GameplayController>();

            return instance;
        }
    }
    private static GameplayController instance;

    public PlayerController PlayerMain { get { return players[playerMainId]; } }
    public PlayerController Opponent { get { return players[1 - playerMainId]; } }
    public PlayerController PlayerActive { get { return players[control.PlayerActiveId]; } }
    public PlayerController PlayerInactive { get { return players[control.PlayerInactiveId]; } }
    /// <summary>
    /// When this is false, AI turns skip the switching wait and the turn-ending delay, and the HUD
    /// is not refreshed for their moves.
    /// </summary>
    public bool IsAIMovementVisible { get { return isTutorialEnabled || AppController.Instance.Settings.current.isAiMovementVisible || !Opponent.profile.IsAI; } }

    private PlayerController[] players = new PlayerController[PlayersNumber];
    private Scoring scoring;
    private Deck deck;
    private GameplayControl control = new GameplayControl();
    private Tutorial tutorial = new Tutorial();
    private bool isTutorialEnabled;

    /// <summary>
    /// Polled each frame by ActionProcess and cleared by ActionInit; setting it ends the current
    /// state.
    /// </summary>
    private bool isActionDone;
    /// <summary>
    /// Set by OnTurnEnded and read by TurnEndingProcess to choose between undo and advancing.
    /// </summary>
    private bool isUndoMove;

    private int playerMainId;
    private int playerOpponentId { get { return 1 - playerMainId; } }

    private void GameFlush()
    {
        Destroy(players[0].gameObject);
        Destroy(players[1].gameObject);
    }

    /// <summary>
    /// Activate and Deactivate must alternate, because each Activate adds the touch handlers again.
    /// </summary>
    public void Deactivate()
    {
        TurnSummary.Deactivate();
        roundSummary.Deactivate();
        QuestsSummary.Deactivate();
        gameSummary.Deactivate();
        tutorialDisplay.Deactivate();

        gameObject.SetActive(false);

        LeanTouch.OnFingerDown -= FingerDown;
        LeanTouch.OnFingerSet -= FingerSet;
        LeanTouch.OnFingerUp -= FingerUp;
        LeanTouch.OnFingerTap -= FingerTap;
    }

    private void Activate()
    {
        gameObject.SetActive(true);

        roundSummary.Deactivate();
        gameSummary.Deactivate();
        QuestsSummary.Deactivate();
        tutorialDisplay.Deactivate();

        LeanTouch.OnFingerDown += FingerDown;
        LeanTouch.OnFingerSet += FingerSet;
        LeanTouch.OnFingerUp += FingerUp;
        LeanTouch.OnFingerTap += FingerTap;
    }

    /// <summary>
    /// Each call instantiates two new players and overwrites the array, so earlier players must be
    /// destroyed first with GameFlush.
    /// </summary>
    private void PlayersSpawn()
    {
        for (int i = 0; i < PlayersNumber; ++i)
        {
            GameObject playerEntity = Instantiate(playerPrefab, transform, false);
            players[i] = playerEntity.GetComponent<PlayerController>();
            players[i].cardPlayed += OnCardPlayed;
            players[i].selectionEnded += OnSelectionEnded;
            players[i].relicSelected += OnRelicSelected;
        }
    }

    public void GameStart(Profile p1Profile, Profile p2Profile)
    {
        Activate();

        // Profiles are told of the game before the players are built, and the tutorial is decided
        // before GameSetup because the deck depends on it.
        p1Profile.GameStarted(p2Profile.Id);
        p2Profile.GameStarted(p1Profile.Id);

        playerMainId = 0;

        scoring = Scoring.Instance();
        PlayersSpawn();

        // The match is recorded only when both profiles are human.
        bool isMatchRecord = !p1Profile.IsAI && !p2Profile.IsAI;
        players[0].Init(p1Profile, 0, isMatchRecord);
        players[1].Init(p2Profile, 1, isMatchRecord);

        TutorialDetermine();

        GameSetup();
        control.Reset();
        map.ResetToDefault();

        Hud.SetupInfo();
        StatusCurrentRefresh();

        control.State = GameplayState.RoundIntro;
        ActionInit();
    }

    public void GameRestore()
    {
        Activate();

        scoring = Scoring.Instance();
        GameLoad();

        // control.State comes from the save, which is written after each transition, so the
        // restored game starts the state that was about to begin.
        ActionInit();
    }

    public void GameExit()
    {
        GameFlush();
        Deactivate();

        GameController.Instance.Activate();
    }

    // Anim events
    public void BuildingSelect(Card.Type type)
    {
        // Building details show only during the active player's turn states.
        if (control.State != GameplayState.PlayerTurn && control.State != GameplayState.TurnEnding)
            return;

        var buildingModel = map.BuildingFind(type);
        if (buildingModel != null)
        {
            Hud.BuildingDetailsShow(type, buildingModel.tooltipPosition.gameObject);
        }
    }

    public void BuildingDeselect(Card.Type type)
    {
        Hud.BuildingDetailsHide();
    }

    public PlayerController PlayerByMapSide(int mapSide)
    {
        // Map side 0 always belongs to the main player and side 1 to the opponent.
        return players[mapSide == 0 ? playerMainId : playerOpponentId];
    }

    public Vector3 GetNextBuildingSlotPosition()
    {
        return Countries[PlayerActive.MapSide].GetNextBuildingPosition();
    }

    public Card.Type GetTutorialEnforcedCard(bool isMainPlayerMove)
    {
        return tutorial.GetEnforcedCard(control.Round, control.Turn, isMainPlayerMove);
    }

    public Card.Type GetTutorialEnforcedRelic(bool isMainPlayerMove)
    {
        return tutorial.GetEnforcedRelic(control.Round, isMainPlayerMove);
    }

    public Card.Type GetTutorialEnforcedDiscard(bool isMainPlayerMove)
    {
        return tutorial.GetEnforcedDiscard(control.Round, isMainPlayerMove);
    }

    public void TutorialTryToDisplay(bool isStartingMessage, int turn = -1)
    {
        // A negative turn means the current turn.
        if (turn < 0)
            turn = control.Turn;

        // Messages appear only on the main player's turns in a tutorial game, and an empty message
        // is skipped.
        if (control.PlayerActiveId == playerMainId && isTutorialEnabled)
        {
            string message = tutorial.GetMessage(control.Round, turn, isStartingMessage);
            if (!string.IsNullOrEmpty(message))
                tutorialDisplay.Activate(message);
        }
    }

    private void Awake()
    {
        // These handlers are attached in Awake, so they stay attached while the object is
        // deactivated and are removed only in OnDestroy.
        roundOutro.RoundOutroEnded += OnRoundOutroEnded;
        roundSummary.RoundSummaryEnded += OnRoundSummaryEnded;
        gameSummary.GameSummaryEnded += OnGameSummaryEnded;
        QuestsSummary.QuestSummaryEnded += OnQuestsSummaryEnded;
        TurnSummary.TurnEnded += OnTurnEnded;

        Countries[0].BuildingEnded += OnBuildingEnded;
        Countries[1].BuildingEnded += OnBuildingEnded;

        map.LookingEnded += OnMapLookingEnded;
    }

    private void OnDestroy()
    {
        roundOutro.RoundOutroEnded -= OnRoundOutroEnded;
        roundSummary.RoundSummaryEnded -= OnRoundSummaryEnded;
        gameSummary.GameSummaryEnded -= OnGameSummaryEnded;
        QuestsSummary.QuestSummaryEnded -= OnQuestsSummaryEnded;
        TurnSummary.TurnEnded -= OnTurnEnded;

        Countries[0].BuildingEnded -= OnBuildingEnded;
        Countries[1].BuildingEnded -= OnBuildingEnded;

        map.LookingEnded -= OnMapLookingEnded;
    }

    private void Start()
    {
        // The controller starts hidden and waits for GameStart or GameRestore.
        Deactivate();
    }

    // Player events
    private void OnCardPlayed(Card card)
    {
        Countries[PlayerActive.MapSide].Build(card.type, true);
        // When AI moves are hidden, buildings that are not on a table are kept rather than
        // flushed.
        StatusCurrentRefresh(!IsAIMovementVisible);

        Hud.AddCard(PlayerActive, card);
        if (IsAIMovementVisible || !PlayerActive.profile.IsAI)
            Hud.Refresh();

        // Setting isActionDone ends PlayerTurn, so ActionProcess moves on to TurnEnding.
        PlayerActive.Deactivate(); 

        isActionDone = true;
    }

    private void OnTurnEnded(bool isUndoMove)
    {
        // TurnEnded events outside TurnEnding are ignored.
        if (control.State != GameplayState.TurnEnding)
            return;

        this.isUndoMove = isUndoMove;
        isActionDone = true;
    }

    // Events processing
    private void OnSwitchingEnded()
    {
        isActionDone = true;
    }

    private void OnBuildingEnded()
    {
    }

    private void OnMapLookingEnded()
    {
    }

    private void OnSelectionEnded()
    {
        PlayerActive.Deactivate();
        isActionDone = true;
    }

    private void OnRelicSelected(Card card)
    {
        // Marking a relic does not finish an action; the selection continues until
        // OnSelectionEnded.
        Countries[PlayerActive.MapSide].MarkAsRelic(card.type);
    }

    private void OnRoundIntroEnded()
    {
        isActionDone = true;
    }

    private void OnRoundOutroEnded()
    {
        isActionDone = true;
    }

    private void OnRoundWipingEnded()
    {
        isActionDone = true;
    }

    private void OnRoundSummaryEnded()
    {
        // The round summary is closed here before the state moves on.
        roundSummary.Deactivate();
        isActionDone = true;
    }

    private void OnGameSummaryEnded()
    {
        isActionDone = true;
    }

    private void OnQuestsSummaryEnded()
    {
        isActionDone = true;
    }

    // Touch events
    private void FingerDown(LeanFinger finger)
    {
        if (tutorialDisplay.IsActive)
            return;

        if (control.State == GameplayState.PlayerTurn || control.State == GameplayState.TurnEnding)
        {
            if (OnFingerDownGameplay != null)
                OnFingerDownGameplay(finger);
        }

        if (OnFingerDown != null)
            OnFingerDown(finger);
    }

    private void FingerUp(LeanFinger finger)
    {
        if (tutorialDisplay.IsActive)
            return;

        if (control.State == GameplayState.PlayerTurn || control.State == GameplayState.TurnEnding)
        {
            if (OnFingerUpGameplay != null)
                OnFingerUpGameplay(finger);
        }

        if (OnFingerUp != null)
            OnFingerUp(finger);
    }

    private void FingerSet(LeanFinger finger)
    {
        if (tutorialDisplay.IsActive)
            return;

        if (control.State == GameplayState.PlayerTurn || control.State == GameplayState.TurnEnding)
        {
            if (OnFingerSetGameplay != null)
                OnFingerSetGameplay(finger);
        }

        if (OnFingerSet != null)
            OnFingerSet(finger);
    }

    private void FingerTap(LeanFinger finger)
    {
        // While a tutorial message is shown, a tap goes only to the message.
        if (tutorialDisplay.IsActive)
        {
            tutorialDisplay.FingerTap(finger);
            return;
        }

        if (control.State == GameplayState.PlayerTurn && OnFingerTapGameplay != null)
            OnFingerTapGameplay(finger);

        if (OnFingerTap != null)
            OnFingerTap(finger);
    }

    // Gameplay action impements
    private void ActionInit()
    {
        // The flag is cleared before the state's work starts, because a start step may set it
        // again straight away, as Switching does when AI moves are hidden.
        isActionDone = false;
        switch (control.State)
        {
            case GameplayState.RoundIntro:
                RoundIntroStart();
                break;

            case GameplayState.PlayerTurn:
                TurnStart();
                break;

            case GameplayState.TurnEnding:
                TurnEndingStart();
                break;

            case GameplayState.PlayerSwitching:
                SwitchingStart();
                break;

            case GameplayState.RoundOutro:
                RoundOutroStart();
                break;

            case GameplayState.RoundSummary:
                // Round results are recorded once, when the summary opens.
                RoundFinalize(Round);
                roundSummary.Activate(Round, PlayerMain, Opponent);
                Hud.Hide();
                break;

            case GameplayState.CardsSelection:
                PlayerActive.ActivateSelection(PlayerInactive, Round);
                break;

            case GameplayState.RoundWiping:
                RoundWipingStart();
                break; 

            case GameplayState.GameSummary:
                // Game results are recorded before the summary, and GameSummary.Activate then
                // records the result on the profiles.
                GameFinalize();
                GameSummaryStart();
                break;

            case GameplayState.QuestsSummary:
                QuestsSummaryStart();
                break;
            case GameplayState.GameExit:
                // The autosave is deleted and the method returns without starting ActionProcess,
                // so the loop stops and nothing is saved again.
                GameSaveManager.Delete(GlobalConfig.SAVED_GAMES_LOCATION, GlobalConfig.AUTOSAVE_FILE_PREFIX + GlobalConfig.AUTOSAVE_FILE_NAME);
                GameExit();
                return;
        }

        StartCoroutine(ActionProcess());
    }

    private IEnumerator ActionProcess()
    {
        // Waits one frame at a time. If the flag is already set, the next state runs in the same
        // frame.
        while (!isActionDone)
            yield return null;

        switch (control.State)
        {
            case GameplayState.RoundIntro:
                control.State = GameplayState.PlayerTurn;
                break;

            case GameplayState.PlayerTurn:
                control.State = GameplayState.TurnEnding;
                break;

            case GameplayState.TurnEnding:
                TurnEndingProcess();
                break;

            case GameplayState.PlayerSwitching:
                SwitchingProcess();
                break;

            case GameplayState.RoundOutro:
                control.State = GameplayState.RoundSummary;
                break;

            case GameplayState.RoundSummary:
                // Round is zero-based, so the game summary follows round 2 when RoundsMax is 3;
                // earlier rounds go to card selection.
                if (control.IsRoundLast())
                    control.State = GameplayState.GameSummary;
                else
                    control.State = GameplayState.CardsSelection;
                break;

            case GameplayState.CardsSelection:
                // Card selection runs once per player. After player 0 the state stays
                // CardsSelection with player 1 active; after player 1 it moves to RoundWiping.
                if (control.IsPlayerLastActive())
                    control.State = GameplayState.RoundWiping;
                else
                    control.PlayersSwitch();
                break;

            case GameplayState.RoundWiping:
                control.State = GameplayState.RoundIntro;
                break;

            case GameplayState.GameSummary:
                control.State = GameplayState.QuestsSummary;
                break;
            case GameplayState.QuestsSummary:
                control.State = GameplayState.GameExit;
                break;

            case GameplayState.GameExit:
                break;
        }

        // The save is written after every transition, so it holds the state that is about to
        // start.
        GameSave();
        ActionInit();
    }

    private void GameSetup()
    {
        deck = new Deck();

        if (IsTutorialEnabled)
        {
            // A tutorial game uses the tutorial's fixed deck; other games generate a deck and
            // shuffle it. Each player is then dealt five cards.
            deck.SetPredefined(tutorial.Deck);
        }
        else
        {
            deck.Generate();
            deck.Shuffle();
        }

        players[0].SetHand(deck.RetrieveCards(5));
        players[1].SetHand(deck.RetrieveCards(5));
    }

    private void RoundIntroStart()
    {
        StatusCurrentRefresh();

        Hud.RefreshRound();
        Hud.RoundIntroTextShow();

        map.LookAtCountry(PlayerMain.MapSide, false);
        map.CloudsStart();
        StartCoroutine(RoundIntro());

        AudioManager.Instance.RoundStarting.Play();
    }

    private IEnumerator RoundIntro()
    {
        yield return new WaitForSeconds(RoundIntroTime);

        OnRoundIntroEnded();
    }

    private void RoundFinalize(int round)
    {
        players[0].RoundFinalize(round);
        players[1].RoundFinalize(round);
        // Quests are checked for each player against the other's profile; achievements are checked
        // from the main player's side.
        QuestTester.OnRoundEnded(players[0], players[1].profile, round);
        QuestTester.OnRoundEnded(players[1], players[0].profile, round);
        AchievementTester.OnRoundEnded(round, scoring, players[playerMainId], players[playerOpponentId], playerMainId, playerOpponentId);
    }

    private void RoundWipingStart()
    {
        // Table cards go back to the hands and each player draws two more. Each country keeps its
        // relics and drops the rest, and the refresh keeps buildings so the view is not flushed a
        // second time.
        CardsReturnTableToHands();

        players[0].AddToHand(deck.RetrieveCards(2));
        players[1].AddToHand(deck.RetrieveCards(2));

        Countries[0].MakeRelicsAndFlushRest();
        Countries[1].MakeRelicsAndFlushRest();
        StatusCurrentRefresh(true);

        map.MakeDust();

        AudioManager.Instance.MapWiping.Play();
        StartCoroutine(RoundWiping());

        // The round counter moves on here, before ActionProcess switches to RoundIntro; RoundNext
        // also resets the turn and makes player 0 active.
        control.RoundNext();

        Hud.Flush();
    }

    private IEnumerator RoundWiping()
    {
        yield return new WaitForSeconds(RoundWipeTime);

        OnRoundWipingEnded();
    }

    private void TurnStart()
    {
        StatusCurrentRefresh(!IsAIMovementVisible);
        // The active player gets copies of the inactive player's hand and table.
        PlayerActive.ActivateRound(PlayerInactive.GetHandCopy(), PlayerInactive.GetTableWithRelicsCopy());
        Hud.Show();

        TutorialTryToDisplay(true);
    }

    private void TurnEndingStart()
    {
        // A human confirms the end of the turn, or undoes it, through TurnSummary; an AI turn ends
        // on a timer.
        if (!PlayerActive.profile.IsAI)
        {
            TurnSummary.Activate();
            TutorialTryToDisplay(false);
            return;
        }

        StartCoroutine(TurnEndingAutoTimer());
    }

    private IEnumerator TurnEndingAutoTimer()
    {
        // Zero when a hidden AI is playing; otherwise TurnEndingAutoTime seconds.
        float waitingTime = (!IsAIMovementVisible && PlayerActive.profile.IsAI) ? 0 : TurnEndingAutoTime; 
        yield return new WaitForSeconds(waitingTime);

        OnTurnEnded(false);
    }

    private void TurnEndingProcess()
    {
        // An undo returns to PlayerTurn with the same player; nothing is switched or recorded.
        if (isUndoMove)
        {
            PlayerActive.UndoMove();
            StatusCurrentRefresh();
            Hud.Refresh(false);

            control.State = GameplayState.PlayerTurn;
            return;
        }

        QuestTester.OnCardPlayed(
            PlayerActive,
            PlayerInactive.profile,
            PlayerActive.Data.LastPlayed);

        AchievementTester.OnCardPlayed(
            PlayerActive,
            PlayerInactive.profile);

        control.PlayersSwitch();

        // Player 0 plays first in each turn. If the switch made player 0 active again, both have
        // played: the turn is closed and the round ends after turn 4 (with TurnsMax 5). Otherwise
        // the turn advances and the hands are swapped. After player 0 plays, only the switching
        // view runs.
        if (!control.IsPlayerLastActive())
        {
            players[0].TurnFinalize();
            players[1].TurnFinalize();

            if (control.IsTurnLast())
            {
                control.State = GameplayState.RoundOutro;
                return;
            }

            control.TurnNext();
            PlayersHandsSwap();
        }

        control.State = GameplayState.PlayerSwitching;
    }

    private void SwitchingStart()
    {
        // Any missing buildings are rebuilt from each player's table before the view changes.
        for (int i = 0; i < PlayersNumber; ++i)
        {
            Countries[PlayerByMapSide(i).MapSide].RestoreMissingBuildings(PlayerByMapSide(i).GetTableWithRelicsCopy(false));
        }

        if (IsAIMovementVisible)
        {
            Hud.Hide();
            map.LookAtCountry(PlayerActive.MapSide, false);
        }

        StartCoroutine(Switching());
    }

    private IEnumerator Switching()
    { 
        // With AI moves hidden there is no wait, and isActionDone is set before ActionProcess
        // starts.
        if (IsAIMovementVisible)
            yield return new WaitForSeconds(SwitchingTime);

        OnSwitchingEnded();

        yield return null;
    }

    private void SwitchingProcess()
    {
        // The status and HUD are refreshed only when the move is shown or the new active player is
        // human.
        if (IsAIMovementVisible || !PlayerActive.profile.IsAI)
        {
            StatusCurrentRefresh();
            Hud.Refresh(false);
        }

        control.State = GameplayState.PlayerTurn;
    }

    private void RoundOutroStart()
    {
        for (int i = 0; i < PlayersNumber; ++i)
        {
            Countries[PlayerByMapSide(i).MapSide].RestoreMissingBuildings(PlayerByMapSide(i).GetTableWithRelicsCopy(false));
        }

        StatusCurrentRefresh();

        Hud.Refresh();
        map.LookAtCountry(PlayerMain.MapSide, false);
        map.CloudsStop();
        // The outro ends the round through RoundOutroEnded, which moves the state to RoundSummary.
        roundOutro.OutroStart(PlayerMain, Opponent);
    }

    private void PlayersHandsSwap()
    {
        // Player 0's hand is copied before it is replaced, so it can still be given to player 1.
        List<Card> tempHand = new List<Card>(players[0].Hand);
        players[0].SetHand(players[1].Hand);
        players[1].SetHand(tempHand);
    }

    private void CardsReturnTableToHands()
    {
        players[0].TableBackToHand();
        players[1].TableBackToHand();
    }

    private void StatusCurrentRefresh(bool keepNonExistingBuildings = false)
    {
        // Scores are calculated for the main player first, so scoring.Info[i] matches map side i.
        scoring.Calculate(PlayerMain.GetTableWithRelicsCopy(false), Opponent.GetTableWithRelicsCopy(false));

        for (int i = 0; i < PlayersNumber; ++i)
        {
            PlayerByMapSide(i).scoreInfoCurrent = scoring.Info[i];
        }

        for (int i = 0; i < PlayersNumber; ++i)
        {
            if (!keepNonExistingBuildings)
                Countries[PlayerByMapSide(i).MapSide].FlushNonExistingBuildings(PlayerByMapSide(i).GetTableWithRelicsCopy(false));

            Countries[PlayerByMapSide(i).MapSide].SuitsStatusReset();
            foreach (Card card in scoring.Info[i].CardsList)
            {
                // CardsWorking is indexed by card type and marks whether each card's building
                // counts as working.
                Countries[PlayerByMapSide(i).MapSide].SetBuildingStatus(card.type, PlayerByMapSide(i).scoreInfoCurrent.CardsWorking[(int)card.type]);
            }

            Countries[PlayerByMapSide(i).MapSide].SuitsStatusVfxRefresh();
        }
    }

    // Util methods
    private void GameFinalize()
    {
        // Finishing a tutorial game turns the tutorial off in the settings.
        if (IsTutorialEnabled)
            AppController.Instance.Settings.TutorialDisable();

        bool isP1Winner;
        bool isP2Winner;

        // draw
        if (players[0].GetScoreTotal() == players[1].GetScoreTotal())
        {
            // Equal totals are a draw with no winner; for example, 30 against 30 gives false to
            // both, while 31 against 30 makes player 0 the winner.
            isP1Winner = isP2Winner = false;
        }
        else
        { 
            isP1Winner = players[0].GetScoreTotal() > players[1].GetScoreTotal();
            isP2Winner = !isP1Winner;
        }

        QuestTester.OnGameEnded(players[0], players[1].profile, isP1Winner);
        QuestTester.OnGameEnded(players[1], players[0].profile, isP2Winner);
        AchievementTester.OnGameEnded(PlayerMain, Opponent);
    }

    private void GameSummaryStart()
    {
        bool isDraw = players[0].GetScoreTotal() == players[1].GetScoreTotal(); 
        // On a draw the >= comparison picks player 0, so player 0's profile is passed as the
        // winner with isDraw set.
        int winnerId = players[0].GetScoreTotal() >= players[1].GetScoreTotal() ? 0 : 1;
        gameSummary.Activate(players[winnerId].profile, players[1 - winnerId].profile, isDraw);
    }

    private void QuestsSummaryStart()
    {
        QuestsSummary.Activate();
    }

    private void TutorialDetermine()
    {
        // The game is a tutorial if either profile is set for tutorial.
        isTutorialEnabled = PlayerMain.profile.IsTutorial || Opponent.profile.IsTutorial;
    }

    // Save and load methods
    private void GameSave()
    {
        GameSaveManager.Write(GenerateSaveData(), GlobalConfig.SAVED_GAMES_LOCATION, GlobalConfig.AUTOSAVE_FILE_PREFIX + GlobalConfig.AUTOSAVE_FILE_NAME, GlobalConfig.AUTOSAVE_FILE_VERSION);
    }

    private void GameLoad()
    {
        // Touches held over from before the load are cleared so they cannot act on the restored
        // game.
        LeanTouch.Fingers.Clear();
        map.ResetToDefault();

        GameplaySaveData saveData;
        GameSaveManager.Read(out saveData, GlobalConfig.SAVED_GAMES_LOCATION, GlobalConfig.AUTOSAVE_FILE_PREFIX + GlobalConfig.AUTOSAVE_FILE_NAME);

        deck = saveData.deck;
        control = saveData.control;
        playerMainId = saveData.playerMainId;
        // New players are spawned and filled from the save by index, together with both countries.
        PlayersSpawn();

        for (int i = 0; i < PlayersNumber; ++i)
        {
            players[i].Restore(saveData.player[i]);
            Countries[i].Restore(saveData.countries[i]);
        }

        TutorialDetermine();

        // This rebuilds the scoring and building status in the same way as StatusCurrentRefresh,
        // but without flushing any buildings.
        scoring.Calculate(
            PlayerMain.GetTableWithRelicsCopy(false),
            Opponent.GetTableWithRelicsCopy(false));

        for (int i = 0; i < PlayersNumber; ++i)
        {
            PlayerByMapSide(i).scoreInfoCurrent = scoring.Info[i];
        }

        for (int i = 0; i < PlayersNumber; ++i)
        {
            Countries[PlayerByMapSide(i).MapSide].SuitsStatusReset();
            foreach (Card card in scoring.Info[i].CardsList)
            {
                Countries[PlayerByMapSide(i).MapSide].SetBuildingStatus(card.type, PlayerByMapSide(i).scoreInfoCurrent.CardsWorking[(int)card.type]);
            }

            Countries[PlayerByMapSide(i).MapSide].SuitsStatusVfxRefresh();
        }

        Hud.Restore(control.PlayerActiveId);

        // The camera opens on the side of whichever player is active in the save.
        map.LookAtCountry(PlayerActive.MapSide, true);
    }

    private GameplaySaveData GenerateSaveData()
    {
        GameplaySaveData saveData = new GameplaySaveData();
        saveData.control = control;
        saveData.deck = deck;
        saveData.playerMainId = playerMainId;

        for (int i = 0; i < PlayersNumber; ++i)
        {
            saveData.player[i] = players[i].Data;
            saveData.countries[i] = Countries[i].GenerateSaveData();
        }

        return saveData;
    }

    void Update()
    {
    }
}

/// <summary>
/// Holds the match counters: Round runs from 0 to RoundsMax - 1, Turn from 0 to TurnsMax - 1, and
/// PlayerActiveId is 0 or 1. It is saved and restored as part of GameplaySaveData.
/// </summary>
public class GameplayControl
{
    public const int RoundsMax = 3;
    public const int TurnsMax = 5;

    [System.Xml.Serialization.XmlElementAttribute]
    public int PlayerActiveId { get; set; }
    public int PlayerInactiveId { get { return 1 - PlayerActiveId; } }
    [System.Xml.Serialization.XmlElementAttribute]
    public int Round { get; set; }
    [System.Xml.Serialization.XmlElementAttribute]
    public int Turn { get; set; }
    [System.Xml.Serialization.XmlElementAttribute]
    private GameplayState state;
    public GameplayState State
    {
        get { return state; }
        set { state = value; }
    }

    public GameplayControl()
    {
        Reset();
    }

    /// <summary>
    /// Reset leaves State unchanged; GameStart sets it to RoundIntro straight after.
    /// </summary>
    public void Reset()
    {
        Round = 0;
        Turn = 0;
        PlayerActiveId = 0;
    }

    public void RoundNext()
    {
        ++Round;
        Turn = 0;
        PlayerActiveId = 0;
    }

    public bool IsRoundLast()
    {
        // Round is zero-based, so with RoundsMax 3 the last round is 2.
        return Round == RoundsMax - 1;
    }

    public void TurnNext()
    {
        ++Turn;
    }

    public bool IsTurnLast()
    {
        // With TurnsMax 5 the last turn is 4.
        return Turn == TurnsMax - 1;
    }

    public void PlayersSwitch()
    {
        PlayerActiveId = PlayerInactiveId;
    }

    public bool IsPlayerLastActive()
    {
        // With two players the last to act is id 1.
        return PlayerActiveId == GameplayController.PlayersNumber - 1;
    }
}

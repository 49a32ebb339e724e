/// <summary>
/// Steps of the match state machine in GameplayController, in the order it goes through them;
/// saved by name in the autosave.
/// </summary>
public enum GameplayState
{
    RoundIntro,
    PlayerTurn,
    TurnEnding,
    PlayerSwitching,
    RoundOutro,
    RoundSummary,
    CardsSelection,
    RoundWiping,
    GameSummary,
    QuestsSummary,
    GameExit
}

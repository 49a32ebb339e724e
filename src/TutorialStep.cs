/// <summary>
/// One tutorial step: the cards both players are made to play and the messages around it.
/// </summary>
public class TutorialStep
{
    public Card.Type PlayersCard;
    public Card.Type OpponentsCard;
    public string StartingMessageTerm;
    public string EndingMessageTerm;
}

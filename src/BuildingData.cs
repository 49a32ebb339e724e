/// <summary>
/// Saved state of one built slot, enough for Building.Restore; working status is not kept, it is
/// worked out again from the scoring after a load.
/// </summary>
public class BuildingData
{
    public int SlotId;
    public Card.Type CardType;
    public bool IsRelic;
    public bool IsIntendedToBeRelic;
}

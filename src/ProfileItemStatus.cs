/// <summary>
/// Status of a portrait or frame for a profile; Unobtainable items are never shown.
/// </summary>
public enum ProfileItemStatus
{
    Locked,
    Unlocked,
    Owned,
    Unobtainable
}

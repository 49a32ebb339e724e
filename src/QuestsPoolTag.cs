/// <summary>
/// Quest pools; each value needs a configured QuestsPool.
/// </summary>
public enum QuestsPoolTag
{
    Single,
    Gather
}

/// <summary>
/// Expands the inline tags of game texts into the TextMesh Pro sprite tags of GlobalConfig, e.g.
/// "Gives 3{points}" becomes "Gives 3" + TagPoints.
/// </summary>
public static class TextUtils
{
    private const string PointsTag = "{points}";
    private const string PointsSmallTag = "{points_small}";
    private const string CoinTag = "{coin}";
    private const string XpTag = "{xp}";

    public static string Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        GlobalConfig config = GlobalConfig.Instance;
        return text.Replace(PointsTag, config.TagPoints)
            .Replace(PointsSmallTag, config.TagPointsSmall)
            .Replace(CoinTag, config.TagCoin)
            .Replace(XpTag, config.TagXp);
    }
}

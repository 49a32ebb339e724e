/*
 * Holds a level table, where each entry has a title term and the total XP it needs, plus a list of
 * custom title terms. It turns a total XP value into a level, a progress fraction and a progress
 * label. GetLevel is the base for the rest, and the progress methods pair it with
 * GetLevelXPRequirement through ProfilesManager.Instance.Titles. GetLevel's scan expects Levels
 * sorted by rising RequiredXP, with entry 0 as the starting level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelsTitlesConfig : MonoBehaviour
{
    [Header("Levels (=Titles)")]
    public List<TitleInfo> Levels;

    [Header("Custom Titles")]
    public List<string> CustomTitleTerms;

    [System.Serializable]
    public struct TitleInfo
    {
        [SerializeField] private string titleTerm;
        [SerializeField] private int requiredXp;

        public string TitleTerm => titleTerm;
        public int RequiredXP => requiredXp;
    }

    /// <summary>
    /// Custom titles index CustomTitleTerms directly with no range check. Level lookups return an
    /// empty string past the last entry.
    /// </summary>
    public string TitleTerm(int level, bool isCustomTitle = false)
    {
        if(isCustomTitle)
        {
            return CustomTitleTerms[level];
        }

        return level < Levels.Count ? Levels[level].TitleTerm : string.Empty;
    }

    /// <summary>
    /// An empty table gives -1.
    /// </summary>
    public int GetLevelMax()
    {
        return Levels.Count - 1;
    }

    /// <summary>
    /// A level past the end clamps to the last entry, so asking for max level + 1 returns the max
    /// level's requirement. This lets callers ask for lvl + 1 at max level.
    /// </summary>
    public int GetLevelXPRequirement(int level)
    {
        return Levels[Mathf.Min(level, Levels.Count - 1)].RequiredXP;
    }

    /// <summary>
    /// Scans from entry 1 for the first requirement above xp and returns the level before it. With
    /// requirements 0, 100, 250: xp 120 stops at i = 2 and gives 1, and xp 300 passes every entry
    /// and gives 2.
    /// </summary>
    public int GetLevel(int xp)
    {
        for (int i = 1; i < Levels.Count; i++)
        {
            if (Levels[i].RequiredXP > xp)
            {
                return i - 1;
            }
        }

        return Levels.Count - 1;
    }

    /// <summary>
    /// XP earned inside the current level. With requirements 0, 100, 250 and xp 120, the level is
    /// 1, and since next 250 &gt;= 120 the result is 20. At max level with xp 300, the clamped next
    /// requirement 250 is below xp, so 250 itself is returned.
    /// </summary>
    public int LevelRelativeXP(int xp)
    {
        int lvl = GetLevel(xp);
        int nextLevelRequirement = ProfilesManager.Instance.Titles.GetLevelXPRequirement(lvl + 1);
        int currentLevelRequirement = ProfilesManager.Instance.Titles.GetLevelXPRequirement(lvl);

        if(nextLevelRequirement >= xp)
        {
            return xp - currentLevelRequirement;
        }

        return currentLevelRequirement;
    }

    /// <summary>
    /// With the table above, xp 120 gives TagXp followed by 20 / 150.
    /// </summary>
    public string LevelProgressionTextGenerate(int xp)
    {
        int rel = ProfilesManager.Instance.Titles.LevelRelativeXP(xp);
        int lvlXp = ProfilesManager.Instance.Titles.GetLevelXPRequirement(ProfilesManager.Instance.Titles.GetLevel(xp) + 1) - ProfilesManager.Instance.Titles.GetLevelXPRequirement(ProfilesManager.Instance.Titles.GetLevel(xp));

        return GlobalConfig.Instance.TagXp + rel + " / " + lvlXp;
    }

    /// <summary>
    /// For xp 120 the result is (120 - 100) / (250 - 100) = 0.133. When the clamped next
    /// requirement is not above xp, as at max level, the result is 1, so a zero span is never
    /// divided by.
    /// </summary>
    public float LevelProgressionCalculate(int xp)
    {
        int lvl = GetLevel(xp);
        int nextLevelRequirement = ProfilesManager.Instance.Titles.GetLevelXPRequirement(lvl + 1);

        if (nextLevelRequirement > xp)
        {
            int currentLevelRequirement = ProfilesManager.Instance.Titles.GetLevelXPRequirement(lvl);
            return (float)(xp - currentLevelRequirement) / (nextLevelRequirement - currentLevelRequirement);
        }

        return 1;
    }
}

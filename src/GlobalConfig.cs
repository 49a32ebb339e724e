/*
 * Shares inspector-set text tags and difficulty profile ids, plus fixed save-file names and format
 * versions, through a lazily found scene singleton. It also builds localization term keys for
 * quests from a pool, a quest id and a level.
 */
using System;
using UnityEngine;

public class GlobalConfig : MonoBehaviour
{
    #region Points sprite tags
	[Header("Points sprite tags")]

    public string TagPoints;
    public string TagPointsSmall;
    public string TagCoin;
    public string TagXp;
    #endregion

    #region load file names
    public const string AUTOSAVE_FILE_NAME = "auto";
    public const int AUTOSAVE_FILE_VERSION = 1;

    public const string AUTOSAVE_FILE_PREFIX = "a_";

    public const string SAVED_GAME_FILE_PREFIX = "s_";
    public const string SAVED_GAMES_LOCATION = "__Saved";

    public const string SAVED_PROFILE_FILE_PREFIX = "p_";
    public const string PROFILES_LOCATION = "__SavedProfiles";

    public const int PROFILE_FILE_VERSION = 1;

    
    public const int APP_SETTINGS_FILE_VERSION = 1;
    public const string APP_SETTINGS_FILE_NAME = "__Settings";

    public const string DEBUG_PREFS_LOCATION = "__SavedPrefs";
    #endregion

    #region difficulty mappings
	[Header("Difficulty profile ids")]

    public int ProfileIdEasy = 2;
    public int ProfileIdMedium = 3;
    public int ProfileIdHard = 4;
    #endregion

    #region Singleton
    /// <summary>
    /// Filled on first access to Instance; stays null, and is searched again each time, while no
    /// GlobalConfig is in the scene.
    /// </summary>
    private static GlobalConfig instance;

    public static GlobalConfig Instance {
        get {
            if ( instance != null )
            {
                return instance;
            }

            instance = GameObject.FindObjectOfType<GlobalConfig>();
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// Example: pool Single, quest 7, level 2 gives "Quests/QUEST_S_007_2"; "D"+3 forms the format
    /// "D3", padding ids to three digits.
    /// </summary>
    public static string GenerateQuestGenericTerm( QuestsPoolTag pool, int questId, int level )
    {
        string suffix = string.Empty;
        switch( pool )
        {
            case QuestsPoolTag.Single:
                suffix = "S";
                break;

            case QuestsPoolTag.Gather:
                suffix = "G";
                break;
        }

        return $"Quests/QUEST_{suffix}_{questId.ToString("D"+3)}_{level}";
    }
}

/*
 * Shows the resume button only while an autosave entry is listed among saved games.
 */
using UnityEngine;

public class ButtonResumeController : MonoBehaviour
{
    public void Refresh()
    {
        gameObject.SetActive(GameSaveManager.Exists(GlobalConfig.SAVED_GAMES_LOCATION, GlobalConfig.AUTOSAVE_FILE_PREFIX + GlobalConfig.AUTOSAVE_FILE_NAME));
    }
}

/*
 * Binds the settings UI to AppController's current settings. Start copies the values into the
 * sliders and switches. Each handler writes a changed value back, and all of them but the music
 * handler save. The language buttons cycle through the I2 Localization language list.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public Slider soundLevel;
    public Slider musicLevel;
    public ToggleSwitch AIMovementSwitch;
    public ToggleSwitch TutorialSwitch;
    /// <summary>
    /// The sound slider shows the stored level times this value: a stored 0.5 shows as 5, and a
    /// slider value of 7 stores 0.7.
    /// </summary>
    public float soundLevelMultiplier = 10.0f;

    public void Refresh()
    {
        soundLevel.value = AppController.Instance.Settings.current.soundLevel * soundLevelMultiplier;
        musicLevel.value = AppController.Instance.Settings.current.musicLevel;
        AIMovementSwitch.Set(AppController.Instance.Settings.current.isAiMovementVisible);
        TutorialSwitch.Set(AppController.Instance.Settings.current.isTutorialEnabled);
    }

    public void Save()
    {
        AppController.Instance.Settings.Save();
    }

    /// <summary>
    /// Writes and saves only when the value differs, so setting the switch to its current state
    /// causes no save.
    /// </summary>
    public void ToggleTutorial(bool isOn)
    {
        if (AppController.Instance.Settings.current.isTutorialEnabled != isOn)
        {
            AppController.Instance.Settings.current.isTutorialEnabled = isOn;
            Save();
        }
    }

    public void ToggleAIMovementVisibility(bool isOn)
    {
        if (AppController.Instance.Settings.current.isAiMovementVisible != isOn)
        {
            AppController.Instance.Settings.current.isAiMovementVisible = isOn;
            Save();
        }
    }

    /// <summary>
    /// Wraps forward, so with 3 languages index 2 goes to 0. If the current language is not in the
    /// list, the first one is chosen.
    /// </summary>
    public void LanguageNext()
    {
        List<string> Langs = LocalizationManager.GetAllLanguages();
        int idx = Langs.IndexOf(LocalizationManager.CurrentLanguage);

        if (idx < 0)
        {
            idx = 0;
        }
        else
        {
            idx = (idx + 1) % Langs.Count;
        }

        LocalizationManager.CurrentLanguage = Langs[idx];

        Save();
    }

    /// <summary>
    /// An unknown language gives index -1, which becomes -2 and wraps to the last; index 0 also
    /// wraps to the last.
    /// </summary>
    public void LanguagePrev()
    {
        List<string> Langs = LocalizationManager.GetAllLanguages();
        int idx = Langs.IndexOf(LocalizationManager.CurrentLanguage);

        idx--;
        if (idx < 0)
        {
            idx = Langs.Count - 1;
        }

        LocalizationManager.CurrentLanguage = Langs[idx];

        Save();
    }

    /// <summary>
    /// Plays the tick and saves only when the value really changes.
    /// </summary>
    public void SoundValueChanged(float val)
    {
        val /= soundLevelMultiplier;

        if (val != AppController.Instance.Settings.current.soundLevel)
        {
            AppController.Instance.Settings.current.soundLevel = val;

            UISoundPlayer.Instance.Tick();

            Save();
        }
    }

    /// <summary>
    /// Updates the playback volume without calling Save.
    /// </summary>
    public void MusicVolumeChanged(float val)
    {
        if (val != AppController.Instance.Settings.current.musicLevel)
        {
            AppController.Instance.Settings.current.musicLevel = val;
            AudioManager.Instance.MusicVolumeUpdate();
        }
    }

    private void Start()
    {
        Refresh();
    }
}

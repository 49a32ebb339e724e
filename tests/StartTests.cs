/*
 * Checks what the first and later launches do. A first start stores settings, starts the music,
 * initializes the EasyMobile runtime and opens the profile creator. Settings and the created
 * profile are loaded again when the same folder is started once more.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartSavesTheSettingsStartsTheMusicAndOpensTheProfileCreator()
    {
        Play.Start();

        Assert.True(PlayerPrefs.HasKey("__Settings"));
        Assert.True(AudioManager.Instance.Music.isPlaying);
        Assert.True(EasyMobile.RuntimeManager.IsInitialized());
        Assert.Contains("panels: ProfileCreator", GameHost.Screen());
        // With no save, the profile keeps its defaults until it is created: its starting portrait is owned.
        ProfileItem portrait = ProfilesManager.Instance.Portraits.Items.Find(p => p.StatusDefault == ProfileItemStatus.Owned);
        Assert.Equal(ProfileItemStatus.Owned, ProfilesManager.Instance.ActivePlayerProfile.PortraitStatus(portrait));
    }

    [Fact]
    public void SavedSettingsAreLoadedAtTheNextStart()
    {
        // Both starts share one folder, so the second start sees what the first one saved.
        string folder = Play.NewFolder();
        Play.Start(folder);
        AppController.Instance.Settings.current.musicLevel = 0.25f;
        AppController.Instance.Settings.Save();

        Play.Start(folder);

        Assert.Equal(0.25f, AppController.Instance.Settings.current.musicLevel);
    }

    [Fact]
    public void ContinueWaitsForANameThenTheProfileIsCreatedAndTheMainMenuOpensAgainAfterARestart()
    {
        string folder = Play.NewFolder();
        GameHost host = Play.Start(folder);
        // With no name typed, Continue is not interactable, and clicking it leaves the profile
        // creator open.
        Assert.False(GameHost.Find<Button>("Continue").interactable);
        host.Run("click Continue");
        Assert.Contains("panels: ProfileCreator", GameHost.Screen());

        host.Run("type Ann");
        Assert.True(GameHost.Find<Button>("Continue").interactable);
        host.Run("click Continue");
        Assert.Contains("panels: MainMenu", GameHost.Screen());

        // After the restart the main menu opens directly, with the saved nickname.
        Play.Start(folder);
        Assert.Contains("panels: MainMenu", GameHost.Screen());
        Assert.Equal("Ann", ProfilesManager.Instance.ActivePlayerProfile.Nick);
    }
}

/*
 * Menu-side controller that starts, restores and leaves matches by handing profiles to a
 * GameplayController. Each start path first hides this menu object, and ExitToMenu shows it again
 * after gameplay exits. One static instance is kept for global access.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

    public MenuPanel PanelDifficulty;
    public MenuPanel PanelTutorialMsg;
	public Profile TutorialProfile;

    public GameplayController Gameplay;
    static private GameController instance;
	public static GameController Instance{ get{ return instance; } }

    void Awake()
    {
        // A later copy destroys its whole GameObject and returns, so instance keeps pointing at
        // the first one.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    public void HotSeatStart()
    {
        Deactivate();
        // The guest profile fills the second seat, so both players share one device.
        Gameplay.GameStart( ProfilesManager.Instance.ActivePlayerProfile, ProfilesManager.Instance.GuestProfile);
    }

    public void AIStart(Profile aiProfile)
    {
        Deactivate();
        Gameplay.GameStart( ProfilesManager.Instance.ActivePlayerProfile, aiProfile);
    }

    public void QuickPlay()
    {
        // While the tutorial setting is on, the tutorial message replaces the difficulty panel.
        if(AppController.Instance.Settings.current.isTutorialEnabled == true)
        {
            PanelTutorialMsg.Show();
            return;
        }
        PanelDifficulty.Show();
    }

    public void TutorialStart()
    {
        Deactivate();
        Gameplay.GameStart(ProfilesManager.Instance.ActivePlayerProfile, TutorialProfile);
    }

    public void TutorialReject()
    {
        AppController.Instance.Settings.TutorialDisable();
        PanelDifficulty.Show();
    }

    public void GameRestore()
    {
        Deactivate();
        Gameplay.GameRestore();
    }

    public void ExitToMenu()
    {
        Gameplay.GameExit();
        Activate();
    }

    public void AchievementsUIShow()
    {
        EasyMobile.GameServices.ShowAchievementsUI();
    }

    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }

    public void Activate()
    {
        this.gameObject.SetActive(true);
    }

}

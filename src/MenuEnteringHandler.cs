/*
 * On entering the menu, shows the profile creator until the active player profile is created, and
 * the main menu after that.
 */
using UnityEngine;

public class MenuEnteringHandler : MonoBehaviour
{
    public MenuPanel MainMenu;
    public MenuPanel ProfileCreator;

    public void OnEnteringToMenu()
    {
        if (!ProfilesManager.Instance.ActivePlayerProfile.IsCreated)
        {
            MenuPanelsManager.ShowPanel(ProfileCreator);
        }
        else
        {
            MenuPanelsManager.ShowPanel(MainMenu);
        }
    }
}

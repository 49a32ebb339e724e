/*
 * Profile creation screen: Continue is enabled only for a non-empty name. Accept creates the
 * active player profile under that name and shows the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProfileCreatorController : MonoBehaviour
{
    public TMP_InputField inputField;
    public Button Continue;
    public MenuPanel MainMenu;

    public void OnProfileNameChanged()
    {
        Continue.interactable = !string.IsNullOrEmpty(inputField.text);
    }

    public void Accept()
    {
        string newProfileName = inputField.text;
        if (!string.IsNullOrEmpty(newProfileName))
        {
            ProfilesManager.Instance.ActivePlayerProfile.CreateBlank(newProfileName);
            MenuPanelsManager.ShowPanel(MainMenu);
        }
    }
}

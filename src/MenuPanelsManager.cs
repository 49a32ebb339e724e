/*
 * Keeps one active panel among its child panels. OnEnable deactivates every child panel and shows
 * startingPanel, and Show deactivates the previous panel before activating the new one.
 */
using UnityEngine;

public class MenuPanelsManager : MonoBehaviour
{
    public MenuPanel startingPanel;
    private MenuPanel activePanel;

    /// <summary>
    /// Routes to the nearest manager above the panel, so callers need no reference to it.
    /// </summary>
    public static void ShowPanel(MenuPanel panel)
    {
        if (panel != null)
        {
            panel.GetComponentInParent<MenuPanelsManager>().Show(panel);
        }
    }

    public void Show(MenuPanel panel)
    {
        if (panel != null)
        {
            if (activePanel != null)
            {
                activePanel.Deactivate();
            }
            activePanel = panel;
            panel.Activate();
        }
    }

    private void OnEnable()
    {
        MenuPanel[] panels = GetComponentsInChildren<MenuPanel>();

        foreach (MenuPanel p in panels)
        {
            p.Deactivate();
        }

        Show(startingPanel);
    }
}

/*
 * Menu panel that switches its GameObject on or off and raises an event when activated.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuPanel: MonoBehaviour
{
    
    public UnityEvent OnPanelActivate;
    
    public void Show()
    {
        MenuPanelsManager.ShowPanel(this);
    }
    
    public void Activate()
    {
        gameObject.SetActive(true);
        // Fires after SetActive, so listeners find the panel already active.
        OnPanelActivate.Invoke();
    }
    
    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Two-state switch. Set only shows a state; Toggle, wired to the switch's button, flips it and
/// raises OnValueChanged with the new state.
/// </summary>
public class ToggleSwitch : MonoBehaviour
{
    public GameObject OnGraphic;
    public GameObject OffGraphic;
    public UnityEvent<bool> OnValueChanged = new UnityEvent<bool>();

    private bool isOn;

    public void Set(bool isOn)
    {
        this.isOn = isOn;
        OnGraphic.SetActive(isOn);
        OffGraphic.SetActive(!isOn);
    }

    public void Toggle()
    {
        Set(!isOn);
        OnValueChanged.Invoke(isOn);
    }
}

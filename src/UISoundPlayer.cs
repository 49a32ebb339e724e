/*
 * Gives UI events one place to play sounds: each method plays one named clip held by
 * AudioManager.Instance.
 */
using UnityEngine;

public class UISoundPlayer : MonoBehaviour
{
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached. If none exists, it returns null
    /// and searches again on the next access. Under Unity's null check, a destroyed instance counts
    /// as null and is searched for again.
    /// </summary>
    public static UISoundPlayer Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            instance = FindObjectOfType<UISoundPlayer>();
            return instance;
        }
    }

    private static UISoundPlayer instance;

    public void Click()
    {
        AudioManager.Instance.Click.Play();
    }

    public void Back()
    {
        AudioManager.Instance.Back.Play();
    }

    public void Tick()
    {
        AudioManager.Instance.Tick.Play();
    }

    public void Toggle()
    {
        AudioManager.Instance.Toggle.Play();
    }

    public void PanelSwooshIn()
    {
        AudioManager.Instance.PanelSwooshIn.Play();
    }

    public void PanelSwooshOut()
    {
        AudioManager.Instance.PanelSwooshOut.Play();
    }

    public void ItemBuy()
    {
        AudioManager.Instance.ItemBuy.Play();
    }

    public void ItemSelect()
    {
        AudioManager.Instance.ItemSelect.Play();
    }

    public void OpponentSelect()
    {
        AudioManager.Instance.OpponentSelect.Play();
    }
}

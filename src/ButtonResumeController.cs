using UnityEngine;

public class ButtonResumeController : MonoBehaviour
{
    public void Refresh()
    {
        // Shown only while "a_auto" is listed under the "__Saved" location key.
        gameObject.SetActive(GameSaveManager.Exists("__Saved", "a_auto"));
    }
}

using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a quest's progress on a slider and as "progress / max" text.
/// </summary>
public class QuestProgressBar : MonoBehaviour
{
    public Slider Bar;
    public TextMeshProUGUI ProgressTxt;

    public void SetProgress(int progress, int progressMax)
    {
        Bar.value = (float)progress / progressMax;
        ProgressTxt.text = progress + " / " + progressMax;
    }
}

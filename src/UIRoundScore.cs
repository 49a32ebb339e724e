using UnityEngine;
using TMPro;

/// <summary>
/// One round's row of scores, the main player first. A round not finished yet has no row.
/// </summary>
public class UIRoundScore : MonoBehaviour
{
    public TextMeshProUGUI Player0Score;
    public TextMeshProUGUI Player1Score;

    public void Show(bool isRoundFinished, int player0Score, int player1Score)
    {
        Player0Score.text = player0Score.ToString() + GlobalConfig.Instance.TagPoints;
        Player1Score.text = player1Score.ToString() + GlobalConfig.Instance.TagPoints;
        gameObject.SetActive(isRoundFinished);
    }
}

/*
 * Shows one earned achievement. Activate copies its sprite, title and parsed earned description
 * into the UI fields and then enables the object, and Deactivate hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementDisplay : MonoBehaviour
{
    public Image Gfx;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    
    public void Activate(AchievementInfo achievement)
    {
        Setup(achievement);
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    void Setup(AchievementInfo achievement)
    {        
        Gfx.sprite = achievement.Gfx;
        Description.text = TextUtils.Parse(achievement.EarnedDescription);
        Title.text = achievement.Title;
    }
}

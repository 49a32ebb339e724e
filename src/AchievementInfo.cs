/*
 * Describes one achievement as set up in the inspector and unlocks it through EasyMobile game
 * services. Unlock reports the achievement by its Name, but only when the EasyMobile runtime is
 * initialized. When that is not the case, it does nothing. On a successful callback, this instance
 * shows the popup and the history entry once.
 */
using UnityEngine;
using I2.Loc;
using EasyMobile;

[System.Serializable]
public class AchievementInfo
{
    [SerializeField]
    private int id;
    public int Id { get { return id; } }

    [SerializeField]
    private string name;
    public string Name { get { return name; } }

    [SerializeField]
    private LocalizedString title;
    /// <summary>
    /// Each of these getters turns the LocalizedString into a string when called, through its
    /// implicit conversion.
    /// </summary>
    public string Title { get { return title; } }
    
    [SerializeField]
    private LocalizedString earnedDescription;
    public string EarnedDescription { get { return earnedDescription; } }
    
    [SerializeField]
    private LocalizedString preEarnedDescription;
    public string PreEarnedDescription { get { return preEarnedDescription; } }

    [SerializeField]
    private Sprite gfx;
    public Sprite Gfx { get { return gfx; } }

    [SerializeField]
    private int points;
    public int Points { get { return points; } }

    /// <summary>
    /// This field is not serialized, so it starts false whenever the object is created or loaded.
    /// </summary>
    private bool isNotified;


    public void Unlock()
    {
        if (RuntimeManager.IsInitialized())
        {
            GameServices.UnlockAchievement(Name, UnlockCallback);
        }
    }
    
    void UnlockCallback(bool isUnlockedSuccesfully)
    {
        // Unlock is called again while a condition holds, so only the first success is shown.
        if (isUnlockedSuccesfully && !isNotified)
        {
            isNotified = true;
            NotificationsController.Instance.NotifyAchievement(this);
            AchievementHistory.Instance.AddNotification(this);
        }
    }
}

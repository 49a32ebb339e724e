/*
 * Adds one display entry for each earned achievement to a history list. AddNotification clones the
 * prefab, fills it through AchievementDisplay.Activate and moves it under AchievementsHistoryList.
 * Instance is searched for in the scene on first access and then cached.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementHistory : MonoBehaviour
{
	public GameObject AchievementNotificationPrefab;
    public Transform AchievementsHistoryList;

	static private AchievementHistory instance;
	static public AchievementHistory Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}
			instance = FindObjectOfType<AchievementHistory>();
			return instance;
		}
	}	

	public void AddNotification(AchievementInfo achievement)
	{
        GameObject notification = Instantiate(AchievementNotificationPrefab, this.gameObject.transform);
        AchievementDisplay display = notification.GetComponent<AchievementDisplay>();
        display.Activate(achievement);
        
        notification.transform.SetParent(AchievementsHistoryList);
        // SetParent keeps the world position by default, which can change the local scale, so
        // resetting it keeps every entry at prefab size.
        notification.transform.localScale = Vector3.one;
        
	}
}

/*
 * Spawns quest, portrait and achievement notifications as children of this object and starts their
 * movement. Each notify method fills in the prefab's display component, then calls
 * Notification.Show with the shared enter and exit points, a display point shifted by the number
 * of notifications already present, and a sound from AudioManager. Instance finds the controller
 * in the scene on first use and caches it.
 */
using UnityEngine;

public class NotificationsController : MonoBehaviour
{
    public GameObject QuestNotificationPrefab;
    public GameObject PortraitNotificationPrefab;
    public GameObject AchievementNotificationPrefab;
    public GameObject EnterPosition;
    public GameObject DisplayPosition;
    public GameObject ExitPosition;

    [Header("Offset if more than 1 notification")]
    [SerializeField]
    Vector3 notificationOffset;

    static NotificationsController instance;

    public static NotificationsController Instance
    {
        get
        {
            if (instance != null)
                return instance;

            // Returns null if the scene has no controller. A null result is not cached, so the
            // search runs again on the next access.
            instance = FindObjectOfType<NotificationsController>();
            return instance;
        }
    }

    public void NotifyQuest(QuestSlot questSlot)
    {
        // The offset is computed before instantiating, so the new notification is not counted in
        // its own stack position.
        Vector3 displayPos = DisplayPosition.transform.position + OffsetCalculate();

        GameObject notifyGameObject = Instantiate(QuestNotificationPrefab, gameObject.transform);
        Notification notify = notifyGameObject.GetComponent<Notification>();
        QuestDisplay questDisplay = notifyGameObject.GetComponent<QuestDisplay>();

        questDisplay.Activate(questSlot);

        notify.Show(displayPos, EnterPosition.transform.position, ExitPosition.transform.position, AudioManager.Instance.QuestProgressNotification);
    }

    public void NotifyPortrait(ProfileItem portrait)
    {
        Vector3 displayPos = DisplayPosition.transform.position + OffsetCalculate();

        GameObject notifyGameObject = Instantiate(PortraitNotificationPrefab, gameObject.transform);
        Notification notify = notifyGameObject.GetComponent<Notification>();
        UnlockedPortraitDisplay UIPortraitDisplay = notifyGameObject.GetComponent<UnlockedPortraitDisplay>();

        UIPortraitDisplay.Activate(portrait);

        notify.Show(displayPos, EnterPosition.transform.position, ExitPosition.transform.position, AudioManager.Instance.UnlockNotification);
    }

    public void NotifyAchievement(AchievementInfo achievement)
    {
        Vector3 displayPos = DisplayPosition.transform.position + OffsetCalculate();

        GameObject notifyGameObject = Instantiate(AchievementNotificationPrefab, gameObject.transform);
        Notification notify = notifyGameObject.GetComponent<Notification>();
        AchievementDisplay achievementDisplay = notifyGameObject.GetComponent<AchievementDisplay>();

        achievementDisplay.Activate(achievement);

        notify.Show(displayPos, EnterPosition.transform.position, ExitPosition.transform.position, AudioManager.Instance.AchievementNotification);
    }


    Vector3 OffsetCalculate()
    {
        // Counts the active Notifications under this object, including ones still sliding out.
        // With an offset of (0,-100,0) and two alive, the new one is displayed 200 units lower.
        Component[] notifications = gameObject.GetComponentsInChildren<Notification>();

        return notificationOffset * notifications.Length;
    }
}

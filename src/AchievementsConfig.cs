/*
 * Holds the serialized list of achievement entries and resolves ids to them. The tester calls
 * Unlock with an id, and the matching AchievementInfo forwards it to game services. Instance is
 * found in the scene once and then cached.
 */
using EasyMobile;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsConfig : MonoBehaviour
{
    static private AchievementsConfig instance;
    static public AchievementsConfig Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }
            instance = FindObjectOfType<AchievementsConfig>();
            return instance;
        }
    }
    
    [SerializeField]
    private List<AchievementInfo> achievements;
    
    public AchievementInfo GetAchievementInfo(int achievementId)
    {
        // First throws InvalidOperationException when no entry has the id. With duplicate ids, the
        // earliest entry in the list wins.
        return achievements.First(x => x.Id == achievementId);
    }

    public void Unlock(int achievementId)
    {
        var achievement = GetAchievementInfo(achievementId);
        achievement.Unlock();        
    }
}

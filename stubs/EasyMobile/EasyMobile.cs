// Stand-in for Easy Mobile (EasyMobile): the runtime's initialization flag and the game service's achievements,
// which are kept in PlayerPrefs, so they outlast a restart as a game service keeps them (for the host:
// GameServices.UnlockedAchievements), and printed by ShowAchievementsUI.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyMobile
{
    public static class RuntimeManager
    {
        static bool initialized;

        public static void Init() { initialized = true; }
        internal static void Reset() { initialized = false; PlayerPrefs.DeleteKey(GameServices.Key); }
        public static bool IsInitialized() { return initialized; }
    }

    public static class GameServices
    {
        internal const string Key = "EasyMobile Achievements";

        /// <summary>Host API: the names of the achievements unlocked so far, in order.</summary>
        public static IReadOnlyList<string> UnlockedAchievements
        {
            get { return PlayerPrefs.GetString(Key).Split('\n', StringSplitOptions.RemoveEmptyEntries); }
        }

        public static void UnlockAchievement(string achievementName, Action<bool> callback = null)
        {
            IReadOnlyList<string> unlocked = UnlockedAchievements;
            if (!unlocked.Contains(achievementName))
            {
                PlayerPrefs.SetString(Key, string.Join("\n", unlocked.Append(achievementName)));
                PlayerPrefs.Save();
            }
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            IReadOnlyList<string> unlocked = UnlockedAchievements;
            Console.WriteLine("Achievements unlocked: " + (unlocked.Count == 0 ? "none" : string.Join(", ", unlocked)));
        }
    }
}

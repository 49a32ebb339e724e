// Stand-in for Easy Mobile (EasyMobile): the runtime's initialization flag and the game service's achievements,
// which are recorded (for the host: GameServices.UnlockedAchievements) and printed by ShowAchievementsUI.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using System.Collections.Generic;

namespace EasyMobile
{
    public static class RuntimeManager
    {
        static bool initialized;

        public static void Init() { initialized = true; }
        internal static void Reset() { initialized = false; GameServices.unlocked.Clear(); }
        public static bool IsInitialized() { return initialized; }
    }

    public static class GameServices
    {
        internal static readonly List<string> unlocked = new List<string>();

        /// <summary>Host API: the names of the achievements unlocked so far, in order.</summary>
        public static IReadOnlyList<string> UnlockedAchievements { get { return unlocked; } }

        public static void UnlockAchievement(string achievementName, Action<bool> callback = null)
        {
            if (!unlocked.Contains(achievementName))
            {
                unlocked.Add(achievementName);
            }
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements unlocked: " + (unlocked.Count == 0 ? "none" : string.Join(", ", unlocked)));
        }
    }
}

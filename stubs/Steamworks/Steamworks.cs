// Stand-in for Steamworks.NET (Steamworks namespace and the SteamManager sample script): plays a running Steam client.
// The user's achievements are kept in memory and written by StoreStats to a file under Application.persistentDataPath,
// which the next run reads back. There is no ownership or sign-in check in the game, and none here.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static HashSet<string> achieved;
        static string loadedFrom;

        static string StatsFile => Path.Combine(Application.persistentDataPath, "SteamUserStats.txt");

        // The stats of the user whose data folder is in use, read from its file the first time they are asked for.
        static HashSet<string> Achieved
        {
            get
            {
                if (achieved == null || loadedFrom != StatsFile)
                {
                    loadedFrom = StatsFile;
                    achieved = new HashSet<string>(File.Exists(StatsFile) ? File.ReadAllLines(StatsFile) : new string[0]);
                }
                return achieved;
            }
        }

        /// <summary>True when the achievement was not held before.</summary>
        public static bool SetAchievement(string name) => Achieved.Add(name);
        public static bool ClearAchievement(string name) => Achieved.Remove(name);

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo) Achieved.Clear();
            return true;
        }

        public static bool StoreStats()
        {
            File.WriteAllLines(StatsFile, Achieved);
            return true;
        }
    }
}

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}

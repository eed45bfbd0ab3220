// Stand-in for Steamworks.NET (Steamworks namespace and the SteamManager sample script):
// there is no Steam client here, so SteamManager is never initialized and the calls do nothing.
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName) => false;
        public static bool ClearAchievement(string pchName) => false;
        public static bool ResetAllStats(bool bAchievementsToo) => false;
        public static bool StoreStats() => false;
    }
}

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}

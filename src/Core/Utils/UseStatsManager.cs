/*
 * Records the install day once and counts boots and sessions in SaveDataManager, starting from
 * Init when the singleton first wakes.
 */
using System;

namespace Core.Utils
{
    // Boots count each start; sessions count each start and each return after SESSION_GAP_MINUTES away.
    public class UseStatsManager : MonoSingleton<UseStatsManager>
    {
        private const string BOOTS = "USE_STATS_BOOTS";
        private const string SESSIONS = "USE_STATS_SESSIONS";
        private const string INSTALL_DAY = "USE_STATS_INSTALL_DAY";
        private const double SESSION_GAP_MINUTES = 5;

        private DateTime m_pausedAt;

        protected override void Init()
        {
            if (SaveDataManager.GetLong(INSTALL_DAY, 0) == 0)
            {
                // Stores today's local midnight as ticks. A stored value of 0 counts as unset.
                SaveDataManager.SetLong(INSTALL_DAY, DateTime.Today.Ticks);
            }
            SaveDataManager.SetInt(BOOTS, GetNumberOfBoots() + 1);
            SaveDataManager.SetInt(SESSIONS, GetNumberOfSessions() + 1);
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                // Only a recorded pause lets a resume count as a new session. Before the first
                // pause m_pausedAt holds the default value, so no session is added.
                m_pausedAt = DateTime.Now;
            }
            else if (m_pausedAt != default(DateTime) && (DateTime.Now - m_pausedAt).TotalMinutes >= SESSION_GAP_MINUTES)
            {
                SaveDataManager.SetInt(SESSIONS, GetNumberOfSessions() + 1);
            }
        }

        public int GetNumberOfBoots()
        {
            return SaveDataManager.GetInt(BOOTS, 0);
        }

        public int GetNumberOfSessions()
        {
            return SaveDataManager.GetInt(SESSIONS, 0);
        }

        public int NumberOfDaysSinceInstallIgnoringTime()
        {
            // Counts calendar days by local date. For example, an install at 23:59 checked at
            // 00:01 the next day gives 1. When no day is stored it falls back to today and gives
            // 0.
            return (DateTime.Today - new DateTime(SaveDataManager.GetLong(INSTALL_DAY, DateTime.Today.Ticks))).Days;
        }
    }
}

/*
 * Keeps the player's FTUE test group. Init reads it from save data and only asks the server's ab
 * endpoint when none is saved; the answer picks a group and saves it. Until a group is known,
 * GetCurrentGroup returns a default INTERACTIVE_FULL group.
 */
using Core.Utils;
using Evrario.Utils;
using UnityEngine;

namespace Evrario
{
    public class ClientAB : MonoSingleton<ClientAB>
    {
        private FTUEAB.FTUEGroup m_group;

        protected override void Init()
        {
            string saved = SaveDataManager.GetString(EvrarioSaveDataManager.FTUE_GROUP);
            if (!string.IsNullOrEmpty(saved))
            {
                m_group = JsonUtility.FromJson<FTUEAB.FTUEGroup>(saved);
            }
            else
            {
                MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = "ab" }, null, null, HandleGroups, null, 0);
            }
        }

        // The player's group is picked from the server's test groups by the player id, so it is the same on every run.
        private void HandleGroups(ResponseObjectHandler handler)
        {
            int hash = 0;
            foreach (char c in AuthDetails.playerId)
            {
                // Masking with int.MaxValue keeps the hash non-negative, so the modulo gives a
                // valid index; e.g. id "ab": 97, then 97*31+98 = 3105, and with 4 hits 3105 % 4 =
                // 1.
                hash = (hash * 31 + c) & int.MaxValue;
            }
            m_group = handler.GetHitFromIndex<FTUEAB.FTUEGroup>(hash % handler.GetNumHits());
            SaveDataManager.SetString(EvrarioSaveDataManager.FTUE_GROUP, JsonUtility.ToJson(m_group));
            Debug.Log("[ClientAB] FTUE group " + m_group.code);
        }

        public object GetCurrentGroup()
        {
            return m_group ?? new FTUEAB.FTUEGroup { scheme = FTUEAB.FTUEGroupType.INTERACTIVE_FULL, code = "default" };
        }
    }
}

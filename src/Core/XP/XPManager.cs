/*
 * Keeps the player's level and in-level XP in SaveDataManager, under keys that BucketXP claims.
 * GiveXP folds new XP through the level costs from the game settings, saves both values and raises
 * XPGiven.
 */
using System.Collections.Generic;
using Core.Utils;
using Evrario;
using Evrario.Market;
using LanneVik;

namespace Core.XP
{
    public class BucketXP : BucketBase
    {
        public const string XP_TOTAL = "XP_TOTAL";
        public const string XP_LEVEL = "XP_LEVEL";

        public override string GetBucketKey()
        {
            return "BUCKET_XP";
        }

        public override void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
        {
            base.AddKeys(keyBucketDict);
            // These keys, including the FTUE flag, are saved with this bucket instead of the
            // default one.
            keyBucketDict.Add(XP_TOTAL, this);
            keyBucketDict.Add(XP_LEVEL, this);
            keyBucketDict.Add("has_seen_ftue", this);
        }
    }

    // Levels start at 1; levels[n - 1] describes level n: its reward and the XP that reaches it from level n - 1.
    // XP counts within the current level, the rest carrying over on a level up.
    public class XPManager : MonoSingleton<XPManager>
    {
        private static GameSettings.XPSystemSettings.LevelSettings[] GetLevels()
        {
            return MonoSingleton<GameSettingsManager>.Instance.GetGameSettings().xpSystemSettings.levels;
        }

        public int GetXP()
        {
            return SaveDataManager.GetInt(BucketXP.XP_TOTAL, 0);
        }

        public int GetLevel()
        {
            return SaveDataManager.GetInt(BucketXP.XP_LEVEL, 1);
        }

        public int GetNextLevelXPForLevel()
        {
            GameSettings.XPSystemSettings.LevelSettings[] levels = GetLevels();
            // The entry at index GetLevel() is the next level's cost. At the last level the index
            // is clamped, so it reads that level's own entry; for example, with 3 levels, level 3
            // reads levels[2].
            return levels[System.Math.Min(GetLevel(), levels.Length - 1)].xpRequired;
        }

        public int GetXPRequiredToLevelUp()
        {
            return System.Math.Max(GetNextLevelXPForLevel() - GetXP(), 0);
        }

        public bool WillLevelUp(int xp)
        {
            // Returns false at the last level whatever the XP, so the clamped cost above never
            // causes a level up.
            return GetLevel() < GetLevels().Length && GetXP() + xp >= GetNextLevelXPForLevel();
        }

        public GameSettings.XPSystemSettings.LevelSettings GetSettingsForCurrentLevel()
        {
            GameSettings.XPSystemSettings.LevelSettings[] levels = GetLevels();
            // The index is clamped, so a saved level past the end of the table reads the last
            // entry; level 1 reads levels[0].
            return levels[System.Math.Min(GetLevel(), levels.Length) - 1];
        }

        public void GiveXP(int xp)
        {
            GameSettings.XPSystemSettings.LevelSettings[] levels = GetLevels();
            int total = GetXP() + xp;
            int level = GetLevel();
            // Example: with costs [0, 100, 200], level 1 and 250 XP, spending 100 reaches level 2;
            // then 150 is less than 200, so level 2 and 150 XP are saved.
            while (level < levels.Length && total >= levels[level].xpRequired)
            {
                total -= levels[level].xpRequired;
                level++;
            }
            SaveDataManager.SetInt(BucketXP.XP_TOTAL, total);
            SaveDataManager.SetInt(BucketXP.XP_LEVEL, level);
            // Listeners receive the amount just given, not the new total; XPBar animates from this
            // amount.
            XPSystemEvents.SendXPGiven(xp);
        }

        public List<InventoryItem> GetAllInventoryItemsForCustomisation(string[] categories)
        {
            List<InventoryItem> items = new List<InventoryItem>();
            foreach (string category in categories)
            {
                items.AddRange(InventoryItemManager.Instance.GetInventoryItemsByCategory(category));
            }
            return items;
        }
    }
}

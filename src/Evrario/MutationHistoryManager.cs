/*
 * Each transaction reads the saved count (0 when unset), adds the amount, writes it back and
 * commits. Committing logs, saves, and raises CurrencyUpdated with the new value, for inventory
 * changes too.
 */
using Core.Events;
using Core.Utils;
using Evrario.Utils;
using UnityEngine;

namespace Evrario
{
    // Applies changes to the player's balances and owned items, which are kept in the local save data.
    public class MutationHistoryManager : MonoSingleton<MutationHistoryManager>
    {
        public void DoBankTransaction(string currency, int amount, string reason)
        {
            // E.g. balance 50 and amount -20 saves 30 and logs "coins -20 (reason): 30".
            int balance = SaveDataManager.GetInt(EvrarioSaveDataManager.BANK, currency, 0) + amount;
            SaveDataManager.SetInt(EvrarioSaveDataManager.BANK, currency, balance);
            Commit(currency + " " + amount + " (" + reason + "): " + balance, balance);
        }

        public void DoInventoryTransaction(string itemCode, int amount)
        {
            int count = SaveDataManager.GetInt(EvrarioSaveDataManager.INVENTORY, itemCode, 0) + amount;
            SaveDataManager.SetInt(EvrarioSaveDataManager.INVENTORY, itemCode, count);
            Commit(itemCode + " " + amount + ": " + count, count);
        }

        private void Commit(string mutation, int value)
        {
            Debug.Log("[Market] " + mutation);
            SaveDataManager.Instance.Save();
            CurrencyEvents.SendCurrencyUpdated(value);
        }
    }
}

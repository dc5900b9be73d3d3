/*
 * Reads a currency balance from the BANK save data, 0 when none is saved; MutationHistoryManager
 * writes these balances.
 */
using Core.Utils;
using Evrario.Utils;

namespace Evrario.Market
{
    public class BankManager : MonoSingleton<BankManager>
    {
        public int GetCurrencyBalance(string currency)
        {
            return SaveDataManager.GetInt(EvrarioSaveDataManager.BANK, currency, 0);
        }
    }
}

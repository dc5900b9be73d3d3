using Core.Utils;
using Evrario.Market;
using Evrario.Utils;
using LanneVik;
using UnityEngine;

namespace Evrario
{
    public class GameSettingsManager : MonoSingleton<GameSettingsManager>
    {
        private GameSettings m_gameSettings;

        // Fetched once the boot scene is complete. The server answers in the order it was asked, so the market,
        // the offers and the FTUE group are in before the settings that let the game start.
        protected override void Start()
        {
            base.Start();
            _ = MonoSingleton<ProductManager>.Instance;
            _ = MonoSingleton<SpecialOfferManager>.Instance;
            _ = MonoSingleton<ClientAB>.Instance;
            MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = "settings", cacheToDisk = true }, null, null, HandleSettings, HandleSettings, 0);
        }

        public GameSettings GetGameSettings()
        {
            return m_gameSettings;
        }

        private void HandleSettings(ResponseObjectHandler handler)
        {
            m_gameSettings = handler.GetHitFromIndex<GameSettings>(0);
            Debug.Log("[GameSettings] settings parsed");
            EvrarioEvents.SendGameSettingsUpdated();
        }
    }
}

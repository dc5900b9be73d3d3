/*
 * On Start, it touches each manager singleton's Instance in a fixed order, then sets the products
 * on ProductManager and reaches WordsManager last. When EvrarioEvents.GameSettingsUpdated first
 * fires, it unsubscribes. It then either goes straight to the first screen or shows the one-tap
 * consent popup, which leads there. A player who finished the first-time flow gets the start
 * screen; anyone else gets one of two tutorial screens, chosen by their FTUE test group.
 */
using Core.GDPR;
using Core.Utils;
using Evrario;
using Evrario.Market;
using Evrario.Utils;
using UI.Popups;
using UnityEngine;

namespace Core
{
    // Starts the services in order and, once the game settings are in, shows the first screen.
    public class Bootstrap : MonoSingleton<Bootstrap>
    {
        /// <summary>
        /// May be left unset in the scene; GetGDPRData then loads the GDPRData resource once and
        /// keeps it.
        /// </summary>
        [SerializeField] private GDPRData m_gdprData;

        public GDPRData GetGDPRData()
        {
            if (m_gdprData == null)
            {
                m_gdprData = Resources.Load<GDPRData>("GDPRData");
            }
            return m_gdprData;
        }

        protected override void Init()
        {
            EvrarioEvents.GameSettingsUpdated += HandleGameSettingsUpdated;
        }

        // The boot scene is complete by now, so each singleton found is the scene's one.
        protected override void Start()
        {
            base.Start();
            _ = SaveDataManager.Instance;
            _ = UseStatsManager.Instance;
            _ = MonoSingleton<Server>.Instance;
            _ = MonoSingleton<GameSettingsManager>.Instance;
            _ = MonoSingleton<BankManager>.Instance;
            _ = MonoSingleton<InventoryItemManager>.Instance;
            _ = MonoSingleton<InventoryItemThemeManager>.Instance;
            _ = MonoSingleton<MutationHistoryManager>.Instance;
            _ = MonoSingleton<SubscriptionManager>.Instance;
            _ = MonoSingleton<SpecialOfferManager>.Instance;
            MonoSingleton<ProductManager>.Instance.SetProducts(new DrawItProducts());
            _ = WordsManager.Instance;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EvrarioEvents.GameSettingsUpdated -= HandleGameSettingsUpdated;
        }

        private void HandleGameSettingsUpdated()
        {
            // Unsubscribes first, so later settings updates do not show the first screen again.
            EvrarioEvents.GameSettingsUpdated -= HandleGameSettingsUpdated;
            // Asks once for this consent version; a refusing player is reminded at home instead.
            if (SaveDataManager.HasKey("agreed_", GetGDPRData().version))
            {
                ShowFirstScreen(0);
            }
            else
            {
                // ShowFirstScreen is the popup's callback and ignores its int argument, so any
                // consent outcome leads on to the first screen.
                PopupBase.ShowPopup<PopUpGDPROneTap>(PopUpGDPROneTap.PREFAB_NAME, ShowFirstScreen).Configure();
            }
        }

        private void ShowFirstScreen(int result)
        {
            if (SaveDataManager.GetBool("COMPLETED_FTUE", false))
            {
                DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
                // Only returning players get the boot full-screen subscription popup; players sent
                // to a tutorial skip it.
                MonoSingleton<SubscriptionManager>.Instance.TryShowBootFullScreenPopUp();
                return;
            }
            FTUEAB.FTUEGroup group = ClientAB.Instance.GetCurrentGroup() as FTUEAB.FTUEGroup;
            // Only the VIDEO scheme gets the video tutorial; any other group, or no group, gets
            // the interactive one.
            DrawItScreenManager.ReplaceAllScreens(group != null && group.scheme == FTUEAB.FTUEGroupType.VIDEO
                ? DrawItScreenManager.Screen.TUTORIAL_SCREEN : DrawItScreenManager.Screen.INTERACTIVE_TUTORIAL_SCREEN);
        }
    }
}

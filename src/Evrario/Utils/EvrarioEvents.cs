/*
 * Static events for settings updates and new players. Each Send method raises its event only when
 * at least one handler is attached, so sending with no listeners does nothing.
 */
using System;
using LanneVik;

namespace Evrario.Utils
{
    public static class EvrarioEvents
    {
        public static event Action GameSettingsUpdated;
        public static event Action<Player> NewPlayer;

        public static void SendGameSettingsUpdated()
        {
            if (GameSettingsUpdated != null)
            {
                GameSettingsUpdated();
            }
        }

        public static void SendNewPlayer(Player player)
        {
            if (NewPlayer != null)
            {
                NewPlayer(player);
            }
        }
    }
}

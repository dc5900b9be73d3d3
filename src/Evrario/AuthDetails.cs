/*
 * Process-wide static game id and player id, set and read by Server.
 */
namespace Evrario
{
    public static class AuthDetails
    {
        public static string authGameId;
        public static string playerId;
    }
}

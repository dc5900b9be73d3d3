/*
 * Adds no members to ServerObjectBase; GameSettings derives from it.
 */
namespace Evrario
{
    [System.Serializable]
    public class ServerObjectDocument : ServerObjectBase
    {
    }
}

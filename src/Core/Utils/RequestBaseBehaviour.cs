/*
 * An empty BaseBehaviour subclass that adds no members of its own.
 */
namespace Core.Utils
{
    public class RequestBaseBehaviour : BaseBehaviour
    {
    }
}

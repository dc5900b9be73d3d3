/*
 * A Server subclass in its own namespace that adds no members.
 */
namespace FenvaDex
{
    public class FenvaDex : Evrario.Server
    {
    }
}

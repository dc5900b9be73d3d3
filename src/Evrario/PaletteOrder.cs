/*
 * Holds palette ids as an ordered array.
 */
namespace Evrario
{
    public class PaletteOrder
    {
        public string[] orderedPaletteIDs;
    }
}

/*
 * Serializable server object whose only mapping exposes clientID under the key "clientID".
 */
namespace Evrario
{
    [System.Serializable]
    public class PaletteBase : ServerObjectBase
    {
        public string clientID;

        protected override void AddMappings()
        {
            AddMapping<string>("clientID", () => clientID);
        }
    }
}

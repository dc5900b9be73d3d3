/*
 * A postcard's location, period bounds and asset bundle URL.
 */
namespace Evrario
{
    public class PostcardData
    {
        public string location;
        public long periodStart;
        public long periodEnd;
        public string unityAssetBundleURL;
    }
}

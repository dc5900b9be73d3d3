/*
 * A Unity asset holding three URL strings for the server and its assets.
 */
using UnityEngine;

namespace Evrario
{
    public class ServerSettings : ScriptableObject
    {
        public string baseURL;
        public string remoteAssetHost;
        public string assetBaseURL;
    }
}

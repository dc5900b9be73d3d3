/*
 * Component with no members of its own.
 */
using UnityEngine;

namespace Core.AssetDownload
{
    public class DownloadedAsset : MonoBehaviour
    {
    }
}

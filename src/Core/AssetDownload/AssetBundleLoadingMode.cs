/*
 * Mode argument for AssetDownloadManager calls; SEPARATE is the only value.
 */
namespace Core.AssetDownload
{
    public enum AssetBundleLoadingMode
    {
        SEPARATE
    }
}

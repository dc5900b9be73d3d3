/*
 * Category argument for AudioManager's PlayOneShot; Ui is its only value.
 */
namespace Core.Audio
{
    public enum AudioCategory
    {
        Ui
    }
}

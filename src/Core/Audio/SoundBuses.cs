/*
 * Channel numbers for AudioManager: music on 1, sound effects on 2.
 */
namespace Core.Audio
{
    public enum SoundBuses
    {
        MUSIC = 1,
        SFX = 2
    }
}

namespace Core.Audio
{
    // Channel numbers shared with SoundBuses: 1 music, 2 sound effects.
    public enum AudioChannel
    {
        INTERFACE = 3,
        VOICE = 4
    }
}

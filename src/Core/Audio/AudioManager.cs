/*
 * Plays clips loaded by name from the Audio resources folder. Each channel number gets an
 * AudioSource, created under this singleton on first use and recreated if destroyed. Channel
 * numbers come from SoundBuses and AudioChannel by cast, with music as Play's default and sound
 * effects as PlayOneShot's.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utils;
using UnityEngine;

namespace Core.Audio
{
    // Each channel has one source: Play replaces the channel's sound, one-shots layer on it, Stop silences it.
    public class AudioManager : MonoSingleton<AudioManager>
    {
        private readonly Dictionary<int, AudioSource> m_channels = new Dictionary<int, AudioSource>();

        private AudioSource GetChannel(int channel)
        {
            AudioSource source;
            if (!m_channels.TryGetValue(channel, out source) || source == null)
            {
                source = new GameObject("AudioChannel" + channel).AddComponent<AudioSource>();
                source.transform.SetParent(transform);
                m_channels[channel] = source;
            }
            return source;
        }

        private static AudioClip GetClip(string clip)
        {
            return Resources.Load<AudioClip>("Audio/" + clip);
        }

        public void Play(string clip, int channel = (int)SoundBuses.MUSIC, float delay = 0f, bool restart = false, bool loop = false)
        {
            if (delay > 0f)
            {
                // The delayed call re-enters Play with zero delay, so the already-playing check
                // runs when the clip starts, not when it is scheduled.
                Invoke(() => Play(clip, channel, 0f, restart, loop), delay);
                return;
            }
            AudioSource source = GetChannel(channel);
            // If the same clip is already playing, it keeps running unless restart is set, so
            // repeated calls do not start music over; the check compares the clip asset's name
            // with the requested name.
            if (!restart && source.isPlaying && source.clip != null && source.clip.name == clip)
            {
                return;
            }
            source.clip = GetClip(clip);
            source.loop = loop;
            source.Play();
            Debug.Log("[Audio] channel " + channel + " plays " + clip + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(string clip, int channel = -1, float volume = 1f)
        {
            // A negative channel, the default, means the SFX channel, number 2.
            GetChannel(channel < 0 ? (int)SoundBuses.SFX : channel).PlayOneShot(GetClip(clip), volume);
            Debug.Log("[Audio] one shot " + clip);
        }

        public void PlayOneShot(AudioClipReference clip, AudioCategory category, float volume)
        {
            // Every category is sent to the SFX channel.
            PlayOneShot(clip.name, (int)SoundBuses.SFX, volume);
        }

        public void Stop(int channel)
        {
            AudioSource source;
            // Stopping a channel that was never created does nothing and does not create it.
            if (m_channels.TryGetValue(channel, out source) && source != null && source.isPlaying)
            {
                source.Stop();
                Debug.Log("[Audio] channel " + channel + " stopped");
            }
        }

        public void UpdateChannels()
        {
            Debug.Log("[Audio] channels: " + string.Join(", ", m_channels.Where(c => c.Value != null && c.Value.isPlaying).Select(c => c.Key + "=" + c.Value.clip.name)));
        }
    }
}

/*
 * Plays the gacha spin sound or the spin-finished sound as a one-shot through the shared
 * AudioManager singleton, one per call.
 */
using UnityEngine;
using Core.Utils;
using Core.Audio;

public class SpinCarousell : MonoBehaviour
{
    public void DoSpinSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.GACHA_SPIN, -1);
    }

    public void DoSpinFinishedSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.GACHA_STOPPED, -1);
    }
}

/*
 * Sound effects played on an object's own AudioSource under the settings of SoundManager: nothing
 * plays while sound effects are off, and the effect volume scales each clip. An effect without a
 * clip plays nothing.
 */
using UnityEngine;

public static class AudioSourceExtensions
{
    /// <summary>
    /// A looping effect takes the source's clip and keeps playing until StopSELoop; any other is
    /// played once over what the source is playing.
    /// </summary>
    public static void PlaySE(this AudioSource source, AudioClip clip, bool loop = false)
    {
        if (clip == null || !SoundManager.instance.SoundEffectEnable)
        {
            return;
        }

        if (loop)
        {
            source.clip = clip;
            source.loop = true;
            source.volume = SoundManager.instance.SoundEffectVolume;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip, SoundManager.instance.SoundEffectVolume);
        }
    }

    public static void PlaySE(this AudioSource source, AudioClipInfor info)
    {
        if (info == null || info.Clip == null || !SoundManager.instance.SoundEffectEnable)
        {
            return;
        }

        source.PlayOneShot(info.Clip, SoundManager.instance.SoundEffectVolume * info.Volume);
    }

    public static void StopSELoop(this AudioSource source)
    {
        if (source.loop)
        {
            source.Stop();
            source.loop = false;
        }
    }
}

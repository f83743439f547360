/*
 * A sound effect clip with its own volume, which scales the sound-effect volume of the settings.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipInfor
{
    public AudioClip Clip;

    [Range(0f, 1f)]
    public float Volume = 1f;
}

using System;
using UnityEngine;
using UnityEngine.Audio;

namespace SoundPlayer
{
    /// <summary>
    /// One library entry: the clips of a type and how they are played. The ranges are full widths
    /// centred on the base value.
    /// </summary>
    [Serializable]
    public class Sound
    {
        public SoundType type;
        public AudioClip[] sounds;
        public float volume = 1;
        public float volumeRange;
        public float pitch = 1;
        public float pitchRange;
        public float spatialBlend;
        public AudioMixerGroup mixer;
    }
}

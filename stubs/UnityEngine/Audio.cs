// Stand-in for Unity's audio: AudioSource play state, AudioClip, and the AudioMixer that keeps the
// floats set on it. Sound itself is a placeholder: clips have a name only.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float spatialBlend { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _floats.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
    }
}

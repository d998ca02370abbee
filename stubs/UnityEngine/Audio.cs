// Stand-in for Unity's audio: AudioSource play state, AudioClip, and the AudioMixer that keeps the
// floats set on it. Sound itself is a placeholder: clips are silent, with a name and a length.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; 0 unless the scene gives one.
        public float length { get; set; }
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

        private bool _playing;
        private bool _paused;
        private float _end;

        // Sound runs in real time; a clip that does not loop ends after its length.
        public bool isPlaying => _playing && (loop || Time.unscaledTime <= _end);

        public void Play()
        {
            _playing = clip != null;
            _paused = false;
            _end = Time.unscaledTime + (clip != null ? clip.length : 0);
        }

        public void Stop() => _playing = _paused = false;

        public void Pause()
        {
            if (!isPlaying) return;
            _playing = false;
            _paused = true;
            _end -= Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!_paused) return;
            _playing = true;
            _paused = false;
            _end += Time.unscaledTime;
        }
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

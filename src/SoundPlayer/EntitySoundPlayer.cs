using System.Collections.Generic;
using UnityEngine;

namespace SoundPlayer
{
    /// <summary>
    /// Plays random clips from Resources/SoundLibraries/&lt;soundLibraryToLoad&gt;, with one
    /// AudioSource per SoundType on a child holder object.
    /// </summary>
    public class EntitySoundPlayer : MonoBehaviour
    {
        [SerializeField]
        private string soundLibraryToLoad;
        public string[] libraryChoices;

        private Transform _holder;
        private SoundLibrary _soundLibrary;
        private Dictionary<SoundType, AudioSource> _audioSources;
        private Dictionary<SoundType, Sound> _soundTypeSounds;
        
        private void Awake()
        {
            _soundLibrary = Resources.Load<SoundLibrary>("SoundLibraries/" + soundLibraryToLoad);
            // The holder must exist before InitializeDictionaries, which adds the AudioSources to
            // it.
            InitializeSoundHolder();
            InitializeDictionaries();
        }
        
#if UNITY_EDITOR
        // Test input for the editor only; E is also the interact key.
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                PlaySound(SoundType.Gun02);
            }
        }
#endif

        public void PlaySound(SoundType type)
        {
            // Types not in the library are ignored here.
            if (!_audioSources.ContainsKey(type))
            {
                return;
            }

            PlayRandomSound(type);
        }

        private void PlayRandomSound(SoundType type)
        {
            Sound soundToPlay = _soundTypeSounds[type];
            AudioSource audioSource = _audioSources[type];

            // The int overload of Random.Range excludes the upper bound, so every clip can be
            // chosen; sounds needs at least one clip.
            audioSource.clip = soundToPlay.sounds[Random.Range(0, soundToPlay.sounds.Length)];
            // Volume 0.8 with volumeRange 0.2 gives 0.7 to 0.9; a range of zero or less uses the
            // base value.
            audioSource.volume = soundToPlay.volumeRange > 0 ? soundToPlay.volume + GetFloatInRange(soundToPlay.volumeRange) : soundToPlay.volume;
            audioSource.pitch = soundToPlay.pitchRange > 0 ? soundToPlay.pitch + GetFloatInRange(soundToPlay.pitchRange) : soundToPlay.pitch;
            audioSource.spatialBlend = soundToPlay.spatialBlend;
            audioSource.Play();
        }

        private static float GetFloatInRange(float range)
        {
            // Centred on zero: a range of 0.2 yields -0.1 to 0.1.
            return Random.Range(-range * 0.5f, range * 0.5f);
        }

        public void StopSound(SoundType type)
        {
            // Unlike PlaySound, the type is not checked before lookup.
            _audioSources[type].Stop();
        }

        private void InitializeSoundHolder()
        {
            _holder = new GameObject().transform;
            _holder.parent = transform;
            _holder.name = "SoundHolder";

        }

        private void InitializeDictionaries()
        {
            _audioSources = new Dictionary<SoundType, AudioSource>();
            _soundTypeSounds = new Dictionary<SoundType, Sound>();

            // Only the first Sound of each type is kept, along with its mixer group; later entries
            // of that type are ignored.
            foreach (Sound sound in _soundLibrary.sounds)
            {
                if (!_audioSources.ContainsKey(sound.type))
                {
                    _audioSources[sound.type] = _holder.gameObject.AddComponent<AudioSource>();
                    _audioSources[sound.type].outputAudioMixerGroup = sound.mixer;
                    _audioSources[sound.type].playOnAwake = false;
                    _audioSources[sound.type].loop = false;
                }
                
                if (!_soundTypeSounds.ContainsKey(sound.type))
                {
                    _soundTypeSounds[sound.type] = sound;
                }
                
            }
        }
    }
}

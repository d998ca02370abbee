/*
 * Plays game-wide sounds from the Resources library "SoundLibraries/Global", using one AudioSource
 * per SoundType on this object. Awake publishes the instance and builds the lookups. PlaySound can
 * first pause other types, resuming each after a delay through a coroutine. It then picks a random
 * clip with varied volume and pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SoundPlayer
{
    public class GlobalSoundPlayer : MonoBehaviour
    {
        /// <summary>
        /// Assigned in every Awake, so the last instance to wake is the one reached through I.
        /// </summary>
        public static GlobalSoundPlayer I { get; private set; }

        private SoundLibrary _soundLibrary;
        private Dictionary<SoundType, AudioSource> _audioSources;
        private Dictionary<SoundType, Sound> _soundTypeSounds;

        private void Awake()
        {
            I = this;
            _soundLibrary = Resources.Load<SoundLibrary>("SoundLibraries/Global");
            InitializeDictionaries();
        }

        public void PlaySound(SoundType type, bool loop, SoundType[] soundsToPause = null, float unpauseAfter = 1)
        {
            // Types missing from the library are ignored here. The types in soundsToPause are not
            // checked and must be present, or the lookup in PauseSound throws.
            if (!_audioSources.ContainsKey(type))
            {
                return;
            }

            if (soundsToPause != null)
            {
                foreach (SoundType s in soundsToPause)
                {
                    PauseSound(s, unpauseAfter);
                }
            }

            PlayRandomSound(type, loop);
        }

        private void PlayRandomSound(SoundType type, bool loop)
        {
            Sound soundToPlay = _soundTypeSounds[type];
            AudioSource audioSource = _audioSources[type];

            // The index runs from 0 to Length-1; an empty clip array makes this indexing throw.
            audioSource.clip = soundToPlay.sounds[Random.Range(0, soundToPlay.sounds.Length)];
            audioSource.volume = soundToPlay.volumeRange > 0 ? soundToPlay.volume + GetFloatInRange(soundToPlay.volumeRange) : soundToPlay.volume;
            // A pitch of 1 with a pitchRange of 0.4 gives 0.8 to 1.2; a range of zero or less
            // keeps the base pitch.
            audioSource.pitch = soundToPlay.pitchRange > 0 ? soundToPlay.pitch + GetFloatInRange(soundToPlay.pitchRange) : soundToPlay.pitch;
            audioSource.spatialBlend = soundToPlay.spatialBlend;
            audioSource.loop = loop;
            audioSource.Play();
        }

        private void PauseSound(SoundType type, float unpauseAfter)
        {
            AudioSource audioSource = _audioSources[type];
            audioSource.Pause();
            // Each pause gets its own timer, so pausing one type twice resumes it when the first
            // timer ends.
            StartCoroutine(UnpauseAfter(unpauseAfter, audioSource));
        }

        public void StopSound(SoundType type)
        {
            _audioSources[type].Stop();
        }

        private IEnumerator UnpauseAfter(float time, AudioSource audioSource)
        {
            yield return new WaitForSeconds(time);
            audioSource.UnPause();
        }
        
        private static float GetFloatInRange(float range)
        {
            return Random.Range(-range * 0.5f, range * 0.5f);
        }

        private void InitializeDictionaries()
        {
            _audioSources = new Dictionary<SoundType, AudioSource>();
            _soundTypeSounds = new Dictionary<SoundType, Sound>();

            // The first Sound of each type supplies the clip list and the mixer group; later
            // entries of that type are skipped.
            foreach (Sound sound in _soundLibrary.sounds)
            {
                if (!_audioSources.ContainsKey(sound.type))
                {
                    _audioSources[sound.type] = gameObject.AddComponent<AudioSource>();
                    _audioSources[sound.type].outputAudioMixerGroup = sound.mixer;
                }

                if (!_soundTypeSounds.ContainsKey(sound.type))
                {
                    _soundTypeSounds[sound.type] = sound;
                }
            }
        }
    }
}

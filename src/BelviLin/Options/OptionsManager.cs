/*
 * Applies saved audio options to an AudioMixer: LoadOptions reads the stored master volume through
 * PlayerPrefsManager and passes it to VolumeChanged, which sets the mixer parameter in decibels.
 */
using UnityEngine;
using UnityEngine.Audio;
using BelviLin.PlayerPrefs.Scripts;

namespace BelviLin.Options
{
    public class OptionsManager : MonoBehaviour
    {
        private const string VOLUME_MASTER_PARAMETER = "Volume_Master";
        private const string VOLUME_MASTER_PREFNAME = "Volume_Master";

        [SerializeField] private AudioMixer audioMixer;

        private static OptionsManager _i;

        public static OptionsManager I
        {
            get
            {
                if (_i == null)
                {
                    _i = Resources.Load<OptionsManager>("OptionsManager");
                }

                return _i;
            }
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        public void LoadOptions()
        {
            VolumeChanged(VOLUME_MASTER_PARAMETER,
                PlayerPrefsManager.I.LoadPref(VOLUME_MASTER_PREFNAME, 0.5f));
        }

        public void VolumeChanged(string parameter, float value)
        {
            // Linear volume becomes decibels: 1 gives 0 dB, 0.5 about -6 dB, and 0 or less is held
            // at -80, because Log10 of zero is negative infinity.
            audioMixer.SetFloat(parameter, value > 0 ? Mathf.Log10(value) * 20 : -80);
        }
    }
}

/*
 * Stores and reads typed values in Unity's PlayerPrefs, choosing the string, int or float call
 * from the runtime type argument. SavePref writes one Pref and then flushes to disk. LoadPref
 * falls back to the caller's default when the key is absent. Other types are only logged.
 * OptionsManager reads its volume through the shared instance I.
 */
using System;
using UnityEngine;

namespace BelviLin.PlayerPrefs.Scripts
{
    [Serializable]
    public struct Pref<T>
    {
        public string PrefName { get; set; }
        public T PrefValue { get; set; }
    }


    public class PlayerPrefsManager : MonoBehaviour
    {
        private static PlayerPrefsManager _i;

        /// <summary>
        /// Caches the component loaded from the Resources path "PlayerPrefsManager"; while that
        /// result is null, every access tries the load again.
        /// </summary>
        public static PlayerPrefsManager I
        {
            get
            {
                if (_i == null)
                {
                    _i = Resources.Load<PlayerPrefsManager>("PlayerPrefsManager");
                }

                return _i;
            }
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        public void SavePref<T>(Pref<T> pref)
        {
            if (typeof(T) == typeof(string))
            {
                UnityEngine.PlayerPrefs.SetString(pref.PrefName, pref.PrefValue as string);
            }
            else if (typeof(T) == typeof(int))
            {
                // The double cast unboxes through object, and it is valid because this branch runs
                // only when T is exactly int.
                UnityEngine.PlayerPrefs.SetInt(pref.PrefName, (int)(object) pref.PrefValue);
            }
            else if (typeof(T) == typeof(float))
            {
                UnityEngine.PlayerPrefs.SetFloat(pref.PrefName, (float)(object) pref.PrefValue);
            }
            else
            {
                Debug.LogError($"Unhandled type: {typeof(T)} - can not save pref");
                // Returning here skips Save, so an unsupported type writes and flushes nothing.
                return;
            }
            
            UnityEngine.PlayerPrefs.Save();
        }

        public T LoadPref<T>(string prefName, T defaultValue)
        {
            // The Pref struct only carries the value, and its PrefValue starts as default(T).
            Pref<T> pref = new Pref<T>{PrefName = prefName};
            
            if (typeof(T) == typeof(string))
            {
                if (UnityEngine.PlayerPrefs.HasKey(prefName))
                {
                    pref.PrefValue = (T) (object) UnityEngine.PlayerPrefs.GetString(prefName);
                }
                else
                {
                    pref.PrefValue = defaultValue;
                }
            }
            else if (typeof(T) == typeof(float))
            {
                if (UnityEngine.PlayerPrefs.HasKey(prefName))
                {
                    pref.PrefValue = (T) (object) UnityEngine.PlayerPrefs.GetFloat(prefName);
                }
                else
                {
                    pref.PrefValue = defaultValue;
                }
            }
            else if (typeof(T) == typeof(int))
            {
                if (UnityEngine.PlayerPrefs.HasKey(prefName))
                {
                    pref.PrefValue = (T) (object) UnityEngine.PlayerPrefs.GetInt(prefName);
                }
                else
                {
                    pref.PrefValue = defaultValue;
                }
            }
            else
            {
                // No value is assigned here, so an unsupported type returns default(T), such as
                // null for a class, rather than defaultValue.
                Debug.LogError($"Unhandled type: {typeof(T)} - can not load pref value");
            }

            return pref.PrefValue;
        }
    }
}

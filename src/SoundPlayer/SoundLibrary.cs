/*
 * Holds Sound entries; GetSoundsOfType returns all matches, or an empty array.
 */
using System;
using UnityEngine;

namespace SoundPlayer
{
    public class SoundLibrary : MonoBehaviour
    {
        public Sound[] sounds;
        public Sound[] GetSoundsOfType(SoundType type) => Array.FindAll(sounds, (s) => s.type == type);
    }
}

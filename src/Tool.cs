/*
 * Base for equipped tools: Use starts an attack, and UseDone reports its end.
 */
using System;
using SoundPlayer;
using UnityEngine;

public abstract class Tool : MonoBehaviour
{
    [SerializeField] protected EntitySoundPlayer soundPlayer;
    public Action UseDone;
    
    public abstract void Use();
}

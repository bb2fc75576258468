/*
 * Serializable group of audio clips, one per weapon sound, that the shotgun and sniper sets
 * extend.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponAudio
{
    public AudioClip fire;
    public AudioClip reload;
    public AudioClip empty;
    public AudioClip retrieve;
    public AudioClip putaway;
}

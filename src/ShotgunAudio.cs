/*
 * Shotgun sound set: the common weapon clips plus one for a finished reload.
 */
using System;
using UnityEngine;

[Serializable]
public class ShotgunAudio : WeaponAudio
{
    public AudioClip reloadDone;
}

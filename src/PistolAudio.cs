/*
 * Serializable WeaponAudio subtype for pistols that adds no members.
 */
using System;

[Serializable]
public class PistolAudio : WeaponAudio
{
}

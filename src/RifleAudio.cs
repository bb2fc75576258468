/*
 * Serializable WeaponAudio subtype for rifles that adds no members.
 */
using System;

[Serializable]
public class RifleAudio : WeaponAudio
{
}

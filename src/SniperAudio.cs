/*
 * Sniper sound set that uses exactly the common weapon clips and adds none.
 */
using System;

[Serializable]
public class SniperAudio : WeaponAudio
{
}

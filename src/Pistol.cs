/*
 * Semi-automatic weapon whose only addition is supplying its PistolAudio set as the base class's
 * audio holder.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class Pistol : SemiAutomaticWeapon
{
    [SerializeField] private PistolAudio audioSound;

    protected override void InitAudio() {
        audioHolder = audioSound;
    }
}

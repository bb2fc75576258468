/*
 * Semi-automatic rifle that requires a GunSight and exposes FireNow, which is true from entering
 * the fire state until leaving it and is set after the base handlers run; it supplies SniperAudio
 * as its audio holder.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GunSight))]
public sealed class SniperRifle : SemiAutomaticWeapon
{
    [SerializeField] private SniperAudio audioSound;

    public bool FireNow { get; private set; }

    #region FIRE
    protected override void OnEnterFireState() {
        base.OnEnterFireState();
        FireNow = true;
    }

    protected override void OnExitFireState() {
        base.OnExitFireState();
        FireNow = false;
    }
    #endregion

    protected override void InitAudio() {
        audioHolder = audioSound;
    }
}

/*
 * Automatic weapon that supplies its inspector-assigned rifle sounds as the audio holder.
 */
using UnityEngine;

[System.Serializable]
public sealed class AssaultRifle : AutomaticWeapon
{
    [SerializeField]
    RifleAudio audioSound;

    #region Overrides
    protected override void InitAudio()
    {
        audioHolder = audioSound;
    }
    #endregion
}

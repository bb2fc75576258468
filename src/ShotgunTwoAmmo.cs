using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// Shotgun variant that spends two rounds per shot and reloads in pairs, refusing to reload while
/// fewer than two reserve rounds remain.
/// </summary>
public class ShotgunTwoAmmo : Shotgun
{
    protected override void OnEnterFireState() {
        for (int i = 0; i < roundsCount; i++) {
            Fire(new Bullet(
                holder.Weapon.Damage / roundsCount,
                fireRange, Dispersion, damageModifierOverDistance, maxPenetrationsCount, penetrationPower, penetrationPowerOverDistance, forceOverDistance)
            );
        }
        flash.Show();
        Eject();
        m_audioSource.PlayOneShot(audioHolder.fire);
        holder.Ammo -= 2;
    }

    protected override IEnumerator BeginReload(float reloadTime) {
        // Each pass needs at least two reserve rounds and a non-full magazine before it loads a
        // pair.
        while (holder.PlayerAmmo.Count > 0 && holder.Ammo < holder.Weapon.AmmoCount && holder.PlayerAmmo.Count > 1) {
            m_audioSource.PlayOneShot(audioHolder.reload);
            holder.ReloadTwoAmmo();
            yield return new WaitForSeconds(reloadTime);
        }
        m_animator.SetBool(ReloadTrigger, false);
    }

    public override bool CanReload() {
        // On top of the base checks, requires at least two reserve rounds, because reloads go in
        // pairs.
        if (!base.CanReload()) {
            return false;
        }

        if(holder.PlayerAmmo.Count < 2) {
            return false;
        }

        return true;
    }
}

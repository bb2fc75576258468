/*
 * Runs a shotgun from animator state events: the EventManager announces entering and leaving the
 * fire, reload and zoom states, and the handlers here fire pellets, load shells one by one and
 * toggle zoom. The handlers are subscribed on enable and removed on disable, so only an enabled
 * shotgun reacts. An empty magazine on leaving the fire state starts an automatic reload.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Shotgun : Weapon
{
    [SerializeField] private ShotgunAudio audioSound;
    [SerializeField] protected int roundsCount = 1;

    protected override void OnEnable() {
        base.OnEnable();
        EventManager.Instance.OnEnterReloadState += OnEnterReloadState;
        EventManager.Instance.OnExitReloadState += OnExitReloadState;
        EventManager.Instance.OnEnterFireState += OnEnterFireState;
        EventManager.Instance.OnExitFireState += OnExitFireState;
        EventManager.Instance.OnEnterZoomState += OnEnterZoomState;
        EventManager.Instance.OnExitZoomState += OnExitZoomState;
    }

    protected override void OnDisable() {
        base.OnDisable();
        EventManager.Instance.OnEnterReloadState -= OnEnterReloadState;
        EventManager.Instance.OnExitReloadState -= OnExitReloadState;
        EventManager.Instance.OnEnterFireState -= OnEnterFireState;
        EventManager.Instance.OnExitFireState -= OnExitFireState;
        EventManager.Instance.OnEnterZoomState -= OnEnterZoomState;
        EventManager.Instance.OnExitZoomState -= OnExitZoomState;
    }

    protected override void InitAudio() {
        audioHolder = audioSound;
    }

    #region FIRE


    protected virtual void OnEnterFireState() {
        // Each pellet carries an equal share of the weapon damage, e.g. 80 damage over 8 rounds
        // gives 10 per pellet; with roundsCount at zero no pellet is fired.
        for (int i = 0; i < roundsCount; i++) {
            Fire(new Bullet(
                holder.Weapon.Damage / roundsCount, fireRange,
                Dispersion, damageModifierOverDistance,
                maxPenetrationsCount, penetrationPower,
                penetrationPowerOverDistance,
                forceOverDistance)
            );
        }
        flash.Show();
        Eject();
        m_audioSource.PlayOneShot(audioHolder.fire);
        // A shot costs one round, however many pellets it fires.
        holder.Ammo--;
    }

    protected void OnExitFireState() {
        if (holder.Ammo == 0)
        {
            AutoReload();
        }
    }

    #endregion

    #region RELOAD
    public override void Reload() {
        // Only raises the reload flag when there is reserve ammo; the actual loading starts when
        // the animator enters the reload state.
        if (holder.PlayerAmmo.Count > 0) {
            m_animator.SetBool(ReloadTrigger, true);
        }
    }

    protected void OnEnterReloadState() {
        FPPlayer.Reload.Active = true;
        // The current state's clip length is used as the delay between single loads; the coroutine
        // is started by name so OnExitReloadState can stop it by name.
        StartCoroutine("BeginReload", m_animator.GetCurrentAnimatorStateInfo(0).length);
    }

    protected virtual IEnumerator BeginReload(float reloadTime) {
        // Loads one round, then waits; the loop ends once the magazine is full or the reserve is
        // empty, and clearing the flag lets the animator leave the state.
        while (holder.PlayerAmmo.Count > 0 && holder.Ammo < holder.Weapon.AmmoCount) {
            m_audioSource.PlayOneShot(audioHolder.reload);
            holder.ReloadOneAmmo();
            yield return new WaitForSeconds(reloadTime);
        }
        m_animator.SetBool(ReloadTrigger, false);
    }

    protected void OnExitReloadState() {
        // Leaving the state early stops loading partway through, and rounds that are already
        // loaded stay.
        StopCoroutine("BeginReload");
        m_animator.SetBool(ReloadTrigger, false);
        m_audioSource.PlayOneShot(audioSound.reloadDone);
        FPPlayer.Reload.Active = false;
    }
    #endregion

    #region ZOOM
    protected void OnEnterZoomState() {
        ZoomOn = true;
    }

    protected void OnExitZoomState() {
        ZoomOn = false;
    }
    #endregion

    public override void UseSilencer(bool enable) {
        // Do nothing
    }
}

/*
 * Drives automatic fire from animator state events. Entering the fire state starts a coroutine
 * that fires, shows the flash, ejects a shell, plays a sound and spends one round per interval
 * until the magazine is empty. Leaving the state stops that loop or, if the magazine is empty,
 * starts an automatic reload. The reload-state exit refills ammo, clears the player's reload flag
 * and resumes firing if fireOn is still set. Handlers are subscribed in OnEnable and removed in
 * OnDisable, so only enabled weapons react.
 */
using UnityEngine;
using System.Collections;

public abstract class AutomaticWeapon : Weapon
{
    protected override void OnEnable()
    {
        base.OnEnable();

        EventManager.Instance.OnEnterFireState += OnEnterFireState;
        EventManager.Instance.OnExitFireState += OnExitFireState;

        EventManager.Instance.OnExitReloadState += OnExitReloadState;

        EventManager.Instance.OnEnterZoomState += OnEnterZoomState;
        EventManager.Instance.OnExitZoomState += OnExitZoomState;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.Instance.OnEnterFireState -= OnEnterFireState;
        EventManager.Instance.OnExitFireState -= OnExitFireState;

        EventManager.Instance.OnExitReloadState -= OnExitReloadState;

        EventManager.Instance.OnEnterZoomState -= OnEnterZoomState;
        EventManager.Instance.OnExitZoomState -= OnExitZoomState;
    }

    public override void Reload()
    {
        m_audioSource.PlayOneShot(audioHolder.reload);
        m_animator.SetTrigger(ReloadTrigger);
        FPPlayer.Reload.Active = true;
    }

    void OnExitReloadState()
    {
        holder.ReloadAllAmmo();
        FPPlayer.Reload.Active = false;
        // Firing restarts right after the refill when fireOn is still set.
        if (fireOn)
        {
            Fire(true);
        }
    }

    void OnEnterFireState()
    {
        // The length of the current layer-0 state becomes the delay between shots, so a 0.1 s fire
        // clip gives about ten shots a second; the string form pairs with
        // StopCoroutine("BeginFire") below.
        StartCoroutine("BeginFire", m_animator.GetCurrentAnimatorStateInfo(0).length);
    }

    IEnumerator BeginFire(float fireRate)
    {
        while (holder.Ammo > 0)
        {
            Fire(new Bullet(holder.Weapon.Damage, fireRange, Dispersion, damageModifierOverDistance,
                maxPenetrationsCount, penetrationPower, penetrationPowerOverDistance, forceOverDistance));

            flash.Show();

            Eject();

            m_audioSource.PlayOneShot(audioHolder.fire);

            holder.Ammo--;

            yield return new WaitForSeconds(fireRate);
        }
        // Clearing the fire bool once ammo runs out lets the animator leave the fire state, which
        // in turn calls OnExitFireState.
        m_animator.SetBool(FireTrigger, false);
    }

    void OnExitFireState()
    {
        // With an empty magazine the coroutine has already ended, so only the reload is needed;
        // otherwise the loop is still waiting between shots and must be stopped.
        if (holder.Ammo == 0)
        {
            AutoReload();
        }
        else
        {
            StopCoroutine("BeginFire");
        }
    }

    void OnEnterZoomState()
    {
        ZoomOn = true;
    }

    void OnExitZoomState()
    {
        ZoomOn = false;
    }

    public override void UseSilencer(bool enable)
    {
        if (enable)
        {
            m_animator.SetTrigger(SilencerOnTrigger);
        }
        else
        {
            m_animator.SetTrigger(SilencerOffTrigger);
        }
        SilencerOn = enable;
    }
}

/// <summary>
/// One shot per entry into the fire state: the fire flag is cleared at once, so each shot needs a new
/// press. An empty magazine starts a reload; the reload state's exit loads the rounds.
/// </summary>
public abstract class SemiAutomaticWeapon : Weapon
{
    /// <summary>
    /// Subscribes to the animator state events of EventManager; each handler added here is removed
    /// again in OnDisable, so a disabled weapon reacts to no state change.
    /// </summary>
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

    protected virtual void OnEnterFireState()
    {
        m_animator.SetBool(FireTrigger, false);
        Fire(new Bullet(holder.Weapon.Damage, fireRange, Dispersion, damageModifierOverDistance,
            maxPenetrationsCount, penetrationPower, penetrationPowerOverDistance, forceOverDistance));
        flash.Show();
        Eject();
        m_audioSource.PlayOneShot(audioHolder.fire);
        // Decremented after the shot, so after the last round Ammo is already zero when the fire
        // state exits.
        holder.Ammo--;
    }

    protected virtual void OnExitFireState()
    {
        // Only an exactly empty magazine reloads: with 3 rounds left, a shot leaves 2 and nothing
        // more happens.
        if (holder.Ammo == 0)
        {
            AutoReload();
        }
    }

    /// <summary>
    /// Starts the reload sound and animation and marks the player as reloading; the rounds are
    /// loaded only when the reload state exits.
    /// </summary>
    public override void Reload()
    {
        m_audioSource.PlayOneShot(audioHolder.reload);
        m_animator.SetTrigger(ReloadTrigger);
        FPPlayer.Reload.Active = true;
    }

    private void OnExitReloadState()
    {
        holder.ReloadAllAmmo();
        // Cleared only after the rounds are in, ending the flag that Reload set.
        FPPlayer.Reload.Active = false;
    }

    private void OnEnterZoomState()
    {
        // ZoomOn follows the zoom state: set on entry and cleared on exit.
        ZoomOn = true;
    }

    private void OnExitZoomState()
    {
        ZoomOn = false;
    }

    /// <summary>
    /// SilencerOn changes at once, while the trigger only starts the fitting or removal animation.
    /// </summary>
    public override void UseSilencer(bool enable)
    {
        m_animator.SetTrigger(enable ? SilencerOnTrigger : SilencerOffTrigger);
        SilencerOn = enable;
    }
}

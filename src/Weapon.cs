/*
 * Base class for first-person weapons. It caches its Animator, AudioSource and optional GunSight,
 * hashes animator parameter names, and turns input calls such as Fire, Zoom, Run and Move into
 * animator parameters, while subclasses react to the resulting state events. Initialize must run
 * before use, because it creates the AmmoHolder, stores the player and camera references, and
 * derives dispersion and fire rate from the weapon item. Awake calls InitAudio, so subclasses set
 * audioHolder before OnEnable plays the retrieve sound.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator), typeof(AudioSource))]
public abstract class Weapon : MonoBehaviour
{
    [SerializeField] protected CrosshairSetup crosshairView;

    [SerializeField] protected AmmoShell ammoShell;
    [SerializeField] protected MuzzleFlash flash;

    [SerializeField]
    protected float zoomedAccuracyScaler = 2;
    [SerializeField]
    protected float normalAccurasyScaler = 1;

    [SerializeField]
    protected int maxPenetrationsCount = 1;
    [SerializeField]
    protected float penetrationPower = 50;
    [SerializeField]
    protected AnimationCurve penetrationPowerOverDistance = AnimationCurve.Linear(0, 1, 1, 0);
    [SerializeField]
    protected AnimationCurve damageModifierOverDistance = AnimationCurve.Linear(0, 1, 1, 1);
    [SerializeField]
    protected AnimationCurve forceOverDistance = AnimationCurve.Linear(0, 20, 1, 5);
    [SerializeField]
    protected float fireRange = 100f;

    [SerializeField]
    private float cameraShakeFactor = .1f;

    [HideInInspector]
    [SerializeField]
    protected float fireRate = 1f;

    #region Properties
    protected FPPlayerEventHandler FPPlayer;
    protected FPCamera FPCamera;
    protected AmmoHolder holder;
    protected WeaponAudio audioHolder;
    protected float dispersion;

    public bool InHideState { get; set; }

    protected AudioSource m_audioSource;

    protected Animator m_animator;

    /// <summary>
    /// Zoom divides the spread by zoomedAccuracyScaler; with the defaults, a base of 0.05 becomes
    /// 0.025 zoomed and stays 0.05 unzoomed.
    /// </summary>
    protected float Dispersion {
        get { return ZoomOn ? dispersion / zoomedAccuracyScaler : dispersion / normalAccurasyScaler; }
    }

    /// <summary>
    /// Hashes of the current animator state on layer 0, which subclasses compare against.
    /// </summary>
    protected int State {
        get { return m_animator.GetCurrentAnimatorStateInfo(0).shortNameHash; }
    }

    protected int Tag {
        get { return m_animator.GetCurrentAnimatorStateInfo(0).tagHash; }
    }

    public bool ZoomOn { get; protected set; }

    public bool SilencerOn { get; protected set; }

    public GunSight Sight { get; private set; }

    public WeaponItem WeaponItem {
        get { return holder.Weapon; }
    }

    public AmmoItem PlayerAmmo {
        get {
            return holder.PlayerAmmo;
        }
    }
    #endregion

    #region TriggerSetup
    protected bool fireOn = false;
    private bool putAwayDone;

    protected int ReadyReloadTag;

    protected int FireTrigger, ReloadTrigger,
                  ZoomOnTrigger, ZoomOffTrigger, SilencerOnTrigger, SilencerOffTrigger,
                  PutAwayTrigger, RetriveTrigger, MoveTrigger, RunTrigger;
    #endregion

    /// <summary>
    /// InitAnimation and InitAudio run here, so trigger hashes and audioHolder are ready before the
    /// first OnEnable plays the retrieve sound.
    /// </summary>
    protected virtual void Awake() {
        // Null unless a GunSight is on the same object; SniperRifle requires one.
        Sight = GetComponent<GunSight>();
        m_animator = GetComponent<Animator>();
        m_audioSource = GetComponent<AudioSource>();
        InitAnimation();
        InitAudio();
    }

    protected virtual void Start() {
        // The shell ejector receives the CharacterController found on the root object, or null if
        // there is none.
        ammoShell.Init(transform.root.GetComponent<CharacterController>());
    }

    protected virtual void OnEnable() {
        EventManager.Instance.OnExitPutAwayState += OnExitPutAwayState;
        EventManager.Instance.OnDropItem += CheckAmmo;
        EventManager.Instance.OnCloseShop += CheckAmmo;

        m_audioSource.PlayOneShot(audioHolder.retrieve);
    }

    protected virtual void OnDisable() {
        EventManager.Instance.OnExitPutAwayState -= OnExitPutAwayState;
        EventManager.Instance.OnDropItem -= CheckAmmo;
        EventManager.Instance.OnCloseShop -= CheckAmmo;
    }

    protected virtual void InitAnimation() {
        FireTrigger = Animator.StringToHash("Fire");
        ReloadTrigger = Animator.StringToHash("Reload");
        ZoomOnTrigger = Animator.StringToHash("ZoomOn");
        ZoomOffTrigger = Animator.StringToHash("ZoomOff");
        SilencerOnTrigger = Animator.StringToHash("AttachSilencer");
        SilencerOffTrigger = Animator.StringToHash("DetachSilencer");
        PutAwayTrigger = Animator.StringToHash("PutAway");
        RetriveTrigger = Animator.StringToHash("Retrive");
        MoveTrigger = Animator.StringToHash("MoveSpeed");
        RunTrigger = Animator.StringToHash("Run");
    }

    protected virtual void InitAudio() {
    }

    /// <summary>
    /// If the reload action cannot start, any active zoom and attack actions are stopped instead.
    /// </summary>
    protected void AutoReload() {
        if(!FPPlayer.Reload.TryStart(true)) {
            if (FPPlayer.Zoom.Active) {
                FPPlayer.Zoom.Stop(0);
            }
            if (FPPlayer.Attack.Active)
            {
                FPPlayer.Attack.Stop(0);
            }
        }
    }

    /// <summary>
    /// Refuses when the magazine is full; with no reserve, it refreshes the reserve count once, and
    /// if the reserve is still empty it leaves zoom and refuses.
    /// </summary>
    public virtual bool CanReload() {
        if (holder.Full) {
            return false;
        }

        if (holder.PlayerAmmo.Count == 0) {
            holder.UpdatePlayerAmmo();
            if (holder.PlayerAmmo.Count == 0) {
                if (ZoomOn)
                {
                    FPPlayer.Zoom.TryStop(true);
                    m_animator.SetTrigger(ZoomOffTrigger);
                }
                return false;
            }
        }
        return true;
    }

    public bool CanFire() {
        return holder.Weapon.Ammo.Count > 0;
    }

    public abstract void UseSilencer(bool enable);

    public abstract void Reload();

    /// <summary>
    /// Pressing sets the fire flag only when rounds are loaded, while releasing always clears it;
    /// fireOn records the request either way.
    /// </summary>
    public void Fire(bool enable) {
        if (enable) {
            if (holder.Ammo > 0) {
                m_animator.SetBool(FireTrigger, true);
            }
        } else {
            m_animator.SetBool(FireTrigger, false);
        }
        fireOn = enable;
    }

    /// <summary>
    /// Plays the dry-fire sound only when the magazine is empty.
    /// </summary>
    public void OnEmptyFire() {
        if (holder.Ammo <= 0) {
            m_audioSource.PlayOneShot(audioHolder.empty);
        }
    }

    /// <summary>
    /// Bullets go out only through the OnFireBullet event, so with no listener nothing is fired and
    /// there is no shake; the shake also requires zoom.
    /// </summary>
    protected void Fire(Bullet bullet) {
        if (EventManager.Instance.OnFireBullet != null) {
            EventManager.Instance.OnFireBullet.Invoke(bullet);
            if (ZoomOn && cameraShakeFactor > 0) {
                ShakeWeapon();
            }
        }
    }

    private void ShakeWeapon() {
        // Kicks the camera by a random point inside the unit circle scaled by the factor, so the
        // default of 0.1 gives a push of at most 0.1.
        FPCamera.AddForce2(UnityEngine.Random.insideUnitCircle * cameraShakeFactor);
    }

    public void Zoom(bool enable) {
        if (enable) {
            m_animator.SetTrigger(ZoomOnTrigger);
        } else {
            m_animator.SetTrigger(ZoomOffTrigger);
        }
    }

    public void Move(float speed) {
        m_animator.SetFloat(MoveTrigger, speed);
        // Below a speed of 0.2, running is stopped, e.g. standing still ends a sprint.
        if (speed < 0.2f) {
            FPPlayer.Run.TryStop(true);
        }
    }

    public void Run(bool enable) {
        // The XOR is true only when enable differs from the current value, so the bool is written
        // only on a change.
        if (enable ^ m_animator.GetBool(RunTrigger)) {
            m_animator.SetBool(RunTrigger, enable);
        }
    }

    #region RETRIVE & PUTAWAY
    /// <summary>
    /// Coroutine that fires the put-away trigger and then waits a frame at a time until
    /// OnExitPutAwayState sets putAwayDone; that event is only received while the weapon is
    /// enabled.
    /// </summary>
    public IEnumerator PutAway() {
        m_animator.SetTrigger(PutAwayTrigger);
        // Reset after the trigger, so a flag left over from an earlier put-away cannot end the
        // wait at once.
        putAwayDone = false;
        while (!putAwayDone) {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Refreshes the reserve ammo and the fire-rate parameter before triggering the retrieve
    /// animation, then shows this weapon's crosshair.
    /// </summary>
    public void Retrive() {
        Singleton<UIManager>.Instance.OnHideWeapon(false);
        holder.UpdatePlayerAmmo();
        m_animator.SetFloat("FireRate", fireRate);
        m_animator.SetTrigger(RetriveTrigger);
        m_audioSource.PlayOneShot(audioHolder.retrieve);
        EventManager.Instance.UpdateCrosshair(crosshairView);
    }

    public void OnEquip() {
        Singleton<AudioManager>.Instance.PlaySound(audioHolder.retrieve);
    }

    public void OnRemove() {
        Singleton<AudioManager>.Instance.PlaySound(audioHolder.putaway);
    }

    /// <summary>
    /// Clears zoom and the crosshair and releases the PutAway wait.
    /// </summary>
    private void OnExitPutAwayState() {
        ZoomOn = false;
        EventManager.Instance.UpdateCrosshair(null);
        putAwayDone = true;
    }
    #endregion

    #region LIFE CYCLE

    /// <summary>
    /// Handler for the drop and shop-close events; holder stays null until Initialize runs.
    /// </summary>
    private void CheckAmmo() {
        if (holder != null) {
            holder.UpdatePlayerAmmo();
        }
    }

    /// <summary>
    /// Ignored while the weapon is hidden.
    /// </summary>
    public void CheckAmmo(BaseItem item) {
        if (InHideState)
            return;
        holder.UpdatePlayerAmmo(item);
    }

    public void Initialize(WeaponItem weapon, FPPlayerEventHandler fpPlayer, FPCamera fpCamera) {
        this.FPPlayer = fpPlayer;
        this.FPCamera = fpCamera;

        // The item reports unloads back to this weapon, so the ammo count view updates.
        weapon.OnUnload = UpdateAmmoCountView;

        holder = new AmmoHolder(weapon);
        holder.OnUpdateAmmo = Singleton<UIManager>.Instance.UpdateAmmoCount;
        // Accuracy 0 to 100 maps to a spread of 0.1 down to 0, e.g. accuracy 70 gives 30 × 0.01 ×
        // 0.1 = 0.03; accuracy above 100 clamps to 0 and below 0 clamps to 0.1.
        dispersion = Mathf.Clamp01((100 - weapon.Accuracy) * .01f) * .1f;
        
        // The animator rate is a tenth of the item's, e.g. 15 becomes 1.5; zero or less keeps the
        // current value, which defaults to 1.
        if (weapon.FireRate > 0)
            fireRate = weapon.FireRate * .1f;

        m_animator.SetFloat("FireRate", fireRate);        
    }

    /// <summary>
    /// Ignored while the weapon is hidden.
    /// </summary>
    private void UpdateAmmoCountView(AmmoItem ammo) {
        if (InHideState)
            return;
        holder.UpdateAmmoCountView(ammo);
    }
    #endregion

    #region APPEARANCE
    protected void Eject() {
        ammoShell.Eject();
    }
    #endregion
}

/*
 * Tracks the player's bleeding level: hits reported by the player's damage handler may raise it,
 * and one per-frame coroutine turns it into bleeding damage, a repeating sound and a pulsing icon
 * while it drains at a fixed rate. The level is saved under one key, then restored at start and
 * after each level reload once the item database is ready. Every assignment goes through the
 * BleedingLevel setter, which clamps it and refreshes the icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BleedingHandler : MonoBehaviour
{
    [SerializeField]
    private AudioSource bleedingSound;

    /// <summary>
    /// Bleeding damage is dealt only while the level is strictly above this value; below it the
    /// level still drains and the sound and icon still update.
    /// </summary>
    [SerializeField]
    private float bleedingThreshold = 5;

    /// <summary>
    /// Level units removed per second of scaled time, so the default 4 clears a full 100 in 25
    /// seconds.
    /// </summary>
    [SerializeField]
    private float removeBleedingSpeed = 4;

    /// <summary>
    /// Seconds between sound plays at a full ratio; the gap scales with the ratio, so at ratio 0.5
    /// the default 2 gives 1 second.
    /// </summary>
    [SerializeField]
    private float bleedingDelay = 2;

    /// <summary>
    /// Maps the level to damage per second; with the default line a level of 50 deals 5 per second,
    /// scaled by Time.deltaTime each frame.
    /// </summary>
    [SerializeField]
    private AnimationCurve damageOverAmount = AnimationCurve.Linear(0, 0, 100, 10f);

    [SerializeField]
    private float maxBleedingLevel = 100;

    /// <summary>
    /// One instance reused for every bleeding hit; ApplyBleedingDamage overwrites its type and
    /// amount before each use, and its source stays null.
    /// </summary>
    private DamageInfo damage = new DamageInfo(0, null, DamageInfo.DamageType.Unknown);

    [SerializeField]
    private List<BleedingData> data = new List<BleedingData>();

    /// <summary>
    /// List order matters, because GetCurrentState takes the last matching band.
    /// </summary>
    [SerializeField]
    private List<State> states = new List<State>();

    private bool isHiden;

    /// <summary>
    /// False while DoReload waits for the database, which pauses bleeding damage but not draining,
    /// sound or icon.
    /// </summary>
    private bool updating;

    private float lastBleedPlayTime;

    public float BleedingLevel 
    { 
        get
        {
            return bleedingLevel; 
        }
        private set
        {
            // Clamping keeps BleedingRatio within 0 to 1 and stops the per-frame drain from going
            // below zero.
            bleedingLevel = Mathf.Clamp(value, 0, maxBleedingLevel);
            // Runs on every assignment, including the drain each frame, so the icon follows the
            // level continuously.
            UpdateIcon();
        }
    }

    public float BleedingRatio
    {
        get
        {
            return bleedingLevel / maxBleedingLevel;
        }
    }

    private float bleedingLevel;

    [SerializeField]
    private UnityEngine.UI.Image image;

    private Coroutine updateCoroutine;

    private static readonly string bleeding = "bleeding";

    [Serializable]
    public class BleedingData
    {
        [SerializeField]
        public DamageInfo.DamageType type;

        [SerializeField]
        public AnimationCurve bleedingChanceOverDamage = AnimationCurve.Linear(0, 0, 100, 1);

        [SerializeField]
        public AnimationCurve bleedingAmountOverDamage = AnimationCurve.Linear(0, 0, 100, 80);

    }

    [Serializable]
    public class State
    {
        [SerializeField]
        private Color color;

        public Color Color
        {
            get
            {
                return color;
            }
        }

        [SerializeField]
        private float minRatio;

        public float MinRatio
        {
            get
            {
                return minRatio;
            }
        }

        [SerializeField]
        private UnityEvent onUpdateState;

        public UnityEvent OnUpdateState
        {
            get
            {
                return onUpdateState;
            }
        }
    }

    protected IEnumerator WaitForDatabaseIsReady()
    {
        var wait = new WaitForEndOfFrame();
        while (!Singleton<ItemDatabase>.Instance.Ready)
        {
            yield return wait;
        }
    }

    private void Start()
    {
        EventManager.Instance.OnSaveGame += Save;
        EventManager.Instance.OnLevelReloadEnd += Reload;
        Singleton<UIManager>.Instance.OnOpenOptionsMenu += OnOptionsStateChanged;
        // Every hit on the player reaches OnDamage, including the bleeding damage this component
        // deals itself.
        Singleton<Player>.Instance.DamageHandler.OnDamage.AddListener(OnDamage);
        Reload();
    }

    private void OnDamage(DamageInfo info)
    {
        // Only the first entry for the hit's type is used, and types with no entry never cause
        // bleeding; with the default curves a 50-damage hit has a 0.5 chance to add 40.
        var dataForCurrentDamage = data.Find(x => x.type == info.Type);
        if (dataForCurrentDamage == null)
        {
            return;
        }

        float chance = dataForCurrentDamage.bleedingChanceOverDamage.Evaluate(info.Damage);

        if (chance >= UnityEngine.Random.Range(0, 1f))
        {
            BleedingLevel += dataForCurrentDamage.bleedingAmountOverDamage.Evaluate(info.Damage);
        }
    }

    private void Reload()
    {
        StartCoroutine(DoReload());
    }

    IEnumerator DoReload()
    {
        updating = false;
        yield return StartCoroutine(WaitForDatabaseIsReady());
        Load();
        // The guard keeps a single UpdateState loop; later reloads only reload the level and
        // re-enable updating.
        if (updateCoroutine == null)
        {
            updateCoroutine = StartCoroutine(UpdateState());
        }
        updating = true;
    }

    private void OnOptionsStateChanged(bool state)
    {
        // The icon reflects this at the next UpdateIcon call, which the per-frame drain triggers.
        isHiden = state;
    }

    void Save()
    {
        PlayerSaveManager.AddSave(bleeding, BleedingLevel);
    }

    void Load()
    {
        // Without a saved value the level resets to zero, so a reload keeps no earlier bleeding.
        if (PlayerSaveManager.HasKey(bleeding))
        {
            BleedingLevel = PlayerSaveManager.LoadSave<float>(bleeding);
            return;
        }
        else
        {
            BleedingLevel = 0;
        }
    }

    IEnumerator UpdateState()
    {
        while (true)
        {
            if (updating)
            {
                if (bleedingLevel > bleedingThreshold)
                {
                    ApplyBleedingDamage(damageOverAmount.Evaluate(BleedingLevel) * Time.deltaTime);
                }
            }

            float ratio = bleedingLevel / maxBleedingLevel;
            // Below a ratio of 0.2 the sound is muted, though plays are still scheduled.
            bleedingSound.volume = ratio > 0.2f ? ratio : 0;
            // Plays never overlap, and at level zero the delay is zero, so a new play starts once
            // the last ends.
            if (Time.time - lastBleedPlayTime >= bleedingDelay * ratio && !bleedingSound.isPlaying)
            {
                bleedingSound.Play();
                lastBleedPlayTime = Time.time;
            }

            // Draining after the damage step means this frame's damage used the level before the
            // drain.
            BleedingLevel -= removeBleedingSpeed * Time.deltaTime;

            Color color = image.color;
            // Only the alpha of the state color just set is replaced, using unscaled time so the
            // icon still pulses when time is scaled to zero.
            color.a = Mathf.Abs(Mathf.Sin(Time.unscaledTime));
            image.color = color;

            yield return null;
        }
    }

    public void ApplyBleedingDamage(float amount)
    {
        damage.Type = DamageInfo.DamageType.Bleeding;
        damage.Damage = amount;
        Singleton<Player>.Instance.DamageHandler.Damage(damage);
    }

    public void AddBleeding(float amount)
    {
        if(amount < 0)
        {
            Debug.LogError("Can't add negative bleeding level");
            return;
        }

        BleedingLevel += amount;
    }

    public void RemoveBleeding(float amount)
    {
        if (amount < 0)
        {
            Debug.LogError("Can't remove negative amount for bleeding");
            return;
        }

        BleedingLevel -= amount;
    }

    State GetCurrentState()
    {
        // With states in ascending MinRatio this yields the highest band reached, and null below
        // every band.
        return states.FindLast(x => x.MinRatio <= BleedingRatio);
    }

    private void UpdateIcon()
    {
        var state = GetCurrentState();
        image.color = state != null ? state.Color : Color.white;
        // The icon shows only when a band matches, the level is not about zero and the options
        // menu has not hidden it.
        image.gameObject.SetActive(state != null && !Mathf.Approximately(BleedingLevel, 0) && !isHiden);
    }
}

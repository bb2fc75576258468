/*
 * Runs two separate meters, hunger and thirst, that rise over time and fall when matching items
 * are used, each showing a tinted skin image and damaging the player at intervals in its upper
 * bands. Each meter maps its level to one of four states at 25, 50 and 75 percent of its maximum
 * and reacts only to changes, through a table of per-transition actions that show, tint or hide
 * the skin and start or stop the damage coroutine by name. Levels are written to and read from the
 * player save under one key, and a level reload restores the level from the last save or load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HungryHandler : MonoBehaviour
{
    /// <summary>
    /// Not a MonoBehaviour: its Update and Reset are plain methods driven by the owning
    /// HungryHandler, and its coroutines run on that handler.
    /// </summary>
    [System.Serializable]
    public class Hungry
    {
        public Image skin;

        [SerializeField]
        private ColorTransition.DamageData yellowStateDamage;
        [SerializeField]
        private ColorTransition.DamageData redStateDamage;

        [SerializeField]
        private Color firstColor = Color.green;
        [SerializeField]
        private Color secondColor = Color.yellow;
        [SerializeField]
        private Color thirdColor = Color.red;

        [SerializeField]
        private float hungrySpeed = 1.0f;

        /// <summary>
        /// Current level from 0 up to maxHungry, where higher is worse; Load writes it directly.
        /// </summary>
        [HideInInspector]
        public float hungry = 0.0f;

        [SerializeField]
        private float maxHungry = 1000.0f;

        /// <summary>
        /// Keyed by (from, to) state pairs; lookups build a new Transition, so they depend on
        /// Transition comparing by its two states.
        /// </summary>
        private Dictionary<ColorTransition.Transition, System.Action> transitionTable = new Dictionary<ColorTransition.Transition, System.Action>();

        private HungryHandler m_handler;
        private string damageRoutine;

        /// <summary>
        /// Level captured at the last save or load; Reset returns to it.
        /// </summary>
        private float previousLevel;

        public void OnSave()
        {
            previousLevel = hungry;
        }

        private ColorTransition.State m_state;

        public ColorTransition.State State { get { return m_state; } }

        public ColorTransition.DamageData DamageData { get; private set; }
        private float noneLevel = 0.0f;
        private float greenLevel = 0.0f;
        private float yellowLevel = 0.0f;

        /// <summary>
        /// Must run once per meter, since a second call would throw from Dictionary.Add on
        /// duplicate keys; the routine name must match a coroutine method on the handler.
        /// </summary>
        public void Init(HungryHandler handler, string coroutine)
        {
            m_handler = handler;
            damageRoutine = coroutine;

            // With maxHungry 1000 the bands are None up to 250, Green up to 500, Yellow up to 750
            // and Red above that.
            noneLevel = maxHungry * 0.25f;
            greenLevel = maxHungry * 0.5f;
            yellowLevel = maxHungry * 0.75f;

            // The skin starts hidden; the UpdateState call below shows it if the level is past the
            // None band.
            if (skin.gameObject.activeSelf)
            {
                skin.gameObject.SetActive(false);
            }

            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.None, ColorTransition.State.Green), NoneToGreen);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.None, ColorTransition.State.Yellow), NoneToYellow);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.None, ColorTransition.State.Red), NoneToRed);

            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Green, ColorTransition.State.None), GreenToNone);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Green, ColorTransition.State.Yellow), GreenToYellow);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Green, ColorTransition.State.Red), GreenToRed);

            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Yellow, ColorTransition.State.None), YellowToNone);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Yellow, ColorTransition.State.Green), YellowToGreen);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Yellow, ColorTransition.State.Red), YellowToRed);

            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Red, ColorTransition.State.None), RedToNone);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Red, ColorTransition.State.Green), RedToGreen);
            transitionTable.Add(new ColorTransition.Transition(ColorTransition.State.Red, ColorTransition.State.Yellow), RedToYellow);

            // m_state starts at the enum's default value, so this call fires the transition from
            // it when the loaded level lands in another state.
            UpdateState();
        }

        private void NoneToGreen()
        {
            skin.gameObject.SetActive(true);
            skin.color = firstColor;
        }

        /// <summary>
        /// Entering Yellow or Red from None or Green starts the damage coroutine; moving between
        /// Yellow and Red only swaps DamageData.
        /// </summary>
        private void NoneToYellow()
        {
            skin.gameObject.SetActive(true);
            skin.color = secondColor;
            DamageData = yellowStateDamage;
            m_handler.StartCoroutine(damageRoutine);
        }

        private void NoneToRed()
        {
            skin.gameObject.SetActive(true);
            skin.color = thirdColor;
            DamageData = redStateDamage;
            m_handler.StartCoroutine(damageRoutine);
        }

        private void GreenToNone()
        {
            skin.gameObject.SetActive(false);
        }

        private void GreenToYellow()
        {
            skin.color = secondColor;
            DamageData = yellowStateDamage;
            m_handler.StartCoroutine(damageRoutine);
        }

        private void GreenToRed()
        {
            skin.color = thirdColor;
            DamageData = redStateDamage;
            m_handler.StartCoroutine(damageRoutine);
        }

        private void YellowToNone()
        {
            // Stopping by name ends the coroutine the handler started under that same name.
            m_handler.StopCoroutine(damageRoutine);
            skin.gameObject.SetActive(false);
        }

        private void YellowToGreen()
        {
            m_handler.StopCoroutine(damageRoutine);
            skin.color = firstColor;
        }

        private void YellowToRed()
        {
            // The running coroutine reads damage on each tick but cached its delay at start, so
            // Red damage applies at the Yellow delay.
            DamageData = redStateDamage;
            skin.color = thirdColor;
        }

        private void RedToNone()
        {
            m_handler.StopCoroutine(damageRoutine);
            skin.gameObject.SetActive(false);
        }

        private void RedToGreen()
        {
            m_handler.StopCoroutine(damageRoutine);
            skin.color = firstColor;
        }

        private void RedToYellow()
        {
            DamageData = yellowStateDamage;
            skin.color = secondColor;
        }

        public void Update(float deltaTime)
        {
            // Checked before adding, so the level can pass maxHungry by one frame's growth; this
            // path does not clamp.
            if (hungry < maxHungry)
            {
                hungry += deltaTime * hungrySpeed;
                UpdateState();
            }
        }

        private void UpdateState()
        {
            ColorTransition.State state = ColorTransition.State.None;

            if (hungry <= noneLevel)
            {
                state = ColorTransition.State.None;
            }
            else if (hungry <= greenLevel)
            {
                state = ColorTransition.State.Green;
            }
            else if (hungry <= yellowLevel)
            {
                state = ColorTransition.State.Yellow;
            }
            else
            {
                state = ColorTransition.State.Red;
            }

            // Actions run only on a state change; a missing table entry logs the transition and
            // leaves m_state unchanged, so it is tried again on the next update.
            if (m_state != state)
            {
                ColorTransition.Transition transition = new ColorTransition.Transition(m_state, state);
                System.Action value = null;
                transitionTable.TryGetValue(transition, out value);
                if (value != null)
                {
                    value.Invoke();
                    m_state = state;
                }
                else
                {
                    Debug.LogError(transition);
                }
            }
        }

        public void Eat(float calories)
        {
            // Example with maxHungry 1000: at 600, eating 200 calories gives 400, moving Yellow to
            // Green and stopping the damage coroutine.
            hungry -= calories;
            hungry = Mathf.Clamp(hungry, 0, maxHungry);
            UpdateState();
        }

        public void Burn(float calories)
        {
            hungry += calories;
            hungry = Mathf.Clamp(hungry, 0, maxHungry);
            UpdateState();
        }

        public void Reset()
        {
            hungry = previousLevel;
            UpdateState();
        }

    }

    [System.Serializable]
    private class Save
    {
        /// <summary>
        /// Building a Save also snapshots both meters, so the restore point for Reset moves with
        /// each save.
        /// </summary>
        public Save(HungryHandler hungryHandler)
        {
            HungryLevel = hungryHandler.hungryLevel.hungry;
            hungryHandler.hungryLevel.OnSave();

            ThirstyLevel = hungryHandler.thirstyLevel.hungry;
            hungryHandler.thirstyLevel.OnSave();
        }

        public float HungryLevel { get; private set; }
        public float ThirstyLevel { get; private set; }
    }

    [SerializeField]
    private Hungry hungryLevel;
    [SerializeField]
    private Hungry thirstyLevel;

    public Hungry HungryLevel { get { return hungryLevel; } }
    public Hungry ThirstyLevel { get { return thirstyLevel; } }

    private FPPlayerDamageHandler m_damageHandler;
    private void Awake()
    {
        m_damageHandler = GetComponent<FPPlayerDamageHandler>();
    }

    private void Start()
    {
        // Load runs before Init so the first UpdateState sees the saved levels; without a save the
        // inspector values stay.
        Load();

        hungryLevel.Init(this, "FoodDamage");
        thirstyLevel.Init(this, "WaterDamage");
    }

    private void OnEnable()
    {
        EventManager.Instance.OnUseItem += UpdateHungry;
        EventManager.Instance.OnLevelReloadEnd += Reset;
        UIManager.Instance.OnOpenOptionsMenu += HideSkin;
        EventManager.Instance.OnSaveGame += MakeSave;

    }

    private void OnDisable()
    {
        EventManager.Instance.OnUseItem -= UpdateHungry;
        EventManager.Instance.OnLevelReloadEnd -= Reset;
        UIManager.Instance.OnOpenOptionsMenu -= HideSkin;
        EventManager.Instance.OnSaveGame -= MakeSave;
    }

    private void MakeSave()
    {
        PlayerSaveManager.AddSave("hungryState", new Save(this));
    }

    private void Load()
    {
        Save save = PlayerSaveManager.LoadSave<Save>("hungryState");
        if (save != null)
        {
            hungryLevel.hungry = save.HungryLevel;
            hungryLevel.OnSave();
            thirstyLevel.hungry = save.ThirstyLevel;
            thirstyLevel.OnSave();
        }
    }

    /// <summary>
    /// true hides both skins; false shows again only the skins whose meter is past the None band.
    /// </summary>
    private void HideSkin(bool enable)
    {
        if (enable)
        {
            if (hungryLevel.skin.gameObject.activeSelf)
            {
                hungryLevel.skin.gameObject.SetActive(false);
            }
            if (thirstyLevel.skin.gameObject.activeSelf)
            {
                thirstyLevel.skin.gameObject.SetActive(false);
            }
        }
        else
        {
            if (hungryLevel.State != ColorTransition.State.None)
            {
                hungryLevel.skin.gameObject.SetActive(true);
            }

            if (thirstyLevel.State != ColorTransition.State.None)
            {
                thirstyLevel.skin.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs when a level reload ends: both meters go back to their snapshot levels and their states
    /// follow.
    /// </summary>
    private void Reset()
    {
        hungryLevel.Reset();
        thirstyLevel.Reset();
    }

    private void UpdateHungry(IconItem icon)
    {
        // Only edible items count: FoodItem lowers hunger and AquaItem lowers thirst, each by the
        // item's Calories; any other item is ignored.
        EdibleItem edible = icon.Item as EdibleItem;
        if (edible != null)
        {
            if (edible is FoodItem)
            {
                hungryLevel.Eat(edible.Calories);
            }
            else if (edible is AquaItem)
            {
                thirstyLevel.Eat(edible.Calories);
            }
        }
    }

    private void Update()
    {
        hungryLevel.Update(Time.deltaTime);
        thirstyLevel.Update(Time.deltaTime);
    }

    private IEnumerator FoodDamage()
    {
        // Damage lands as soon as the coroutine starts, then once per delay until a transition
        // stops it by name.
        WaitForSeconds delay = new WaitForSeconds(hungryLevel.DamageData.delay);
        while (true)
        {
            m_damageHandler.Damage(new DamageInfo(hungryLevel.DamageData.damage, null, DamageInfo.DamageType.Hungry));
            yield return delay;
        }
    }

    private IEnumerator WaterDamage()
    {
        // Same loop as FoodDamage for the thirst meter, tagged as thirst damage.
        WaitForSeconds delay = new WaitForSeconds(thirstyLevel.DamageData.delay);
        while (true)
        {
            m_damageHandler.Damage(new DamageInfo(thirstyLevel.DamageData.damage, null, DamageInfo.DamageType.Thirsty));
            yield return delay;
        }
    }
}

/*
 * Drives a flashlight whose battery drains while it is lit, then flickers and dims for a set
 * number of blinks before going dark. SetState switches the light and starts or stops the
 * BatteryDiscarge coroutine. The coroutine itself moves from draining to blinking to off, and
 * Recharge can pull it back to On mid-blink. Charge, blink count and state go into the player save
 * when EventManager raises OnSaveGame, and Start restores them. When Config.endlessFlashlight is
 * set, SetState only toggles the light and nothing drains.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FlashLight : MonoBehaviour
{
    private Light m_light;
    private float m_intensityStep;

    [SerializeField]
    private Localization.LocalizedStringBundle helpMsg;

    public float LightIntensity { get; private set; }
    public float BatteryCharge { get; private set; }
    public int BinkCount { get; private set; }
    public STATE State { get; private set; }

    public enum STATE
    {
        None,
        On,
        Off,
        Blink
    }

    void Awake()
    {
        m_light = GetComponent<Light>();
        LightIntensity = m_light.intensity;
        // Division binds first, so with intensity 1 and 10 blinks the step is 0.2. Intensity drops
        // only on blinks that turn the light off, so 10 blinks give 5 drops of 0.2 and end near 0.
        m_intensityStep = m_light.intensity / Config.flashlightBlinkCount * 2;
        MathfHelper.Round(ref m_intensityStep, 2);
    }

    void Start()
    {
        // Without a save the light starts full and Off; State is still None here, so SetState(Off)
        // takes effect.
        if (!Load()) Init(Config.flashlightTime, Config.flashlightBlinkCount, STATE.Off); 
    }
	
    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled flashlight adds nothing to a save.
        EventManager.Instance.OnSaveGame += MakeSave;
    }

    void OnDisable()
    {
        EventManager.Instance.OnSaveGame -= MakeSave;
    }

    private void MakeSave()
    {
        PlayerSaveManager.AddSave("flashLight", new Save(this));
    }

    private bool Load()
    {
        var data = PlayerSaveManager.LoadSave<Save>("flashLight");
        if (data != null)
        {
            Init(data.BatteryCharge, data.BinkCount, data.State);
            return true;
        }
        return false;
    }

    [Serializable]
    private class Save
    {
        public Save(FlashLight flashLight)
        {
            BatteryCharge = flashLight.BatteryCharge;
            BinkCount = flashLight.BinkCount;
            LightIntensity = flashLight.LightIntensity;
            State = flashLight.State;
        }

        public float BatteryCharge { get; private set; }
        public int BinkCount { get; private set; }
        public float LightIntensity { get; private set; }
        public STATE State { get; private set; }
    }

    public void Reset()
    {
        m_light.intensity = LightIntensity;
        Init(Config.flashlightTime, Config.flashlightBlinkCount, STATE.Off);
    }

    private void Init(float charge, int blinkLeft, STATE state)
    {
        BatteryCharge = charge;
        BinkCount = blinkLeft;
        SetState(state);
    }

    public void Recharge(float charge)
    {
        BatteryCharge += charge;
        // The clamp caps charge at Config.flashlightTime, the same full value that Reset and Start
        // use.
        BatteryCharge = Mathf.Clamp(BatteryCharge, 0, Config.flashlightTime);
        BinkCount = Config.flashlightBlinkCount;
        m_light.intensity = LightIntensity;
        // Leaving Blink ends the coroutine's blink loop. With charge now above 0, the coroutine
        // restores intensity, sets On and drains again.
        if (State == STATE.Blink)
            State = STATE.On;
    }

    public void SetState(STATE newState)
    {
        // In endless mode no coroutine is started, so charge and blink count never change.
        if (Config.endlessFlashlight)
        {
            if (newState == STATE.On && State != STATE.On)
                m_light.enabled = true;
            else if (newState == STATE.Off && State != STATE.Off)
                m_light.enabled = false;

            State = newState;
        }
        else
            switch (newState)
            {
                case STATE.On:
                    if (State == STATE.Off || State == STATE.None)
                        if (BatteryCharge > 0)
                        {
                            m_light.enabled = true;
                            State = newState;
                            StartCoroutine("BatteryDiscarge");
                        }
                        else if (State == STATE.Off)
                        {
                            // The hint shows only when switching from Off; a first switch from
                            // None with no charge stays silent.
                            Singleton<UIManager>.Instance.ShowText(helpMsg);
                        }
                    break;
                case STATE.Off:
                    if (State != STATE.Off)
                    {
                        // Stopping by name pairs with the string form of StartCoroutine used in
                        // this class.
                        StopCoroutine("BatteryDiscarge");
                        if (m_light.enabled)
                            m_light.enabled = false;

                        State = newState;
                    }
                    break;
                case STATE.Blink:
                    if (State == STATE.None)
                    {
                        m_light.enabled = true;
                        State = newState;
                        StartCoroutine("BatteryDiscarge");
                    }
                    break;
            }
    }

    private IEnumerator BatteryDiscarge()
    {
        while (true)
        {
            while (BatteryCharge > 0)
            {
                // Charge counts down in seconds of light, by one frame's deltaTime per step.
                BatteryCharge -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            if (BinkCount > 0)
            {
                State = STATE.Blink;
                // Ends early when Recharge sets State to On.
                while (BinkCount > 0 && State == STATE.Blink)
                {
                    m_light.enabled = !m_light.enabled;
                    if (!m_light.enabled)
                        m_light.intensity -= m_intensityStep;
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
                    BinkCount--;
                }
            }
                
            // Charge above 0 here means Recharge ran during the blinks; otherwise the blinks ran
            // out with an empty battery.
            if (BatteryCharge <= 0)
            {
                if (m_light.enabled)
                    m_light.enabled = false;

                State = STATE.Off;
                Singleton<UIManager>.Instance.ShowText(helpMsg);
                break;
            }
            else
            {
                Debug.Log("Restart Discharge");
                m_light.intensity = LightIntensity;
                if (!m_light.enabled)
                    m_light.enabled = true;
                State = STATE.On;
            }
        }
    }
}

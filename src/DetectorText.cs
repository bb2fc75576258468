/*
 * Shows a zone detector's reading as a number with one decimal place in this object's Text. When
 * the special item is created, OnItemCreated adds OnValueChanged as a listener to every child
 * detector whose SearchingType matches listeningType. A coroutine started on enable moves the
 * shown value toward the latest reading each frame and adds a random jitter.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DetectorText : MonoBehaviour, IOnSpecialItemCreateHandler
{
    /// <summary>
    /// Only the last matching detector is kept, so OnDestroy removes the listener from that
    /// detector alone.
    /// </summary>
    private ZoneDetector currentDetector;
    private float currentValue;
    private float currentRandom;
    private float displayValue;
    private Text text;

    [SerializeField, Range(0f, 1f)]
    private float randomnessChance = 0.8f;
    [SerializeField]
    private float fluctuation = 5f;
    [SerializeField]
    private float valueChangeSpeed = 10f;
    [SerializeField]
    private DamageInfo.DamageType listeningType = DamageInfo.DamageType.Radiation;

    public Text Text
    {
        get
        {
            if(text == null)
            {
                text = GetComponent<Text>();
            }
            return text;
        }
    }

    private void OnEnable()
    {
        // Only the target reading is reset; displayValue keeps its old value, so the number eases
        // down from what was last shown.
        currentValue = 0f;
        StartCoroutine(UpdateText());
    }

    private void OnDestroy()
    {
        if(currentDetector == null)
        {
            return;
        }

        currentDetector.OnLevelChanged.RemoveListener(OnValueChanged);
    }

    public void OnItemCreated(SpecialItemHolder holder)
    {
        var item = holder.CurrentItem;

        var detectors = item.GetComponentsInChildren<ZoneDetector>();
        foreach(var detector in detectors)
        {
            if(detector.SearchingType != listeningType)
            {
                continue;
            }
            detector.OnLevelChanged.AddListener(OnValueChanged);
            currentDetector = detector;
        }
    }

    private void OnValueChanged(float newValue)
    {
        currentValue = newValue;
    }

    private IEnumerator UpdateText()
    {
        while(true)
        {
            // The lerp factor is valueChangeSpeed times deltaTime: at speed 10 and 60 fps, about
            // 0.17 of the remaining gap is closed each frame. Mathf.Lerp clamps a factor above 1,
            // so on a very long frame the value jumps straight to the target.
            displayValue = Mathf.Lerp(displayValue, currentValue, valueChangeSpeed * Time.deltaTime);

            // With chance 0.8, about 20% of frames pick a new offset within ±fluctuation/2.
            // Otherwise the last offset is shown again.
            if(Random.Range(0f, 1f) > randomnessChance)
            {
                currentRandom = Random.Range(-fluctuation * 0.5f, fluctuation * 0.5f);
            }

            float shownValue = displayValue + currentRandom;

            // The jitter can push a small reading below zero, so the shown value is clamped at 0.
            if(shownValue < 0f)
            {
                shownValue = 0f;
            }

            Text.text = shownValue.ToString("0.0");
            yield return null;
        }
    }
}

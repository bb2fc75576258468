using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Measures the level of its damage type around it: zones of that type are colliders on the layer named
/// after it (e.g. "Radiation"), and the nearest one within radius gives maxLevel at its centre, 0 at radius.
/// </summary>
public class ZoneDetector : MonoBehaviour
{
    [Serializable]
    public class LevelEvent : UnityEvent<float>
    {
    }

    [SerializeField]
    private DamageInfo.DamageType searchingType;
    [SerializeField]
    private LevelEvent onLevelChanged = new LevelEvent();
    [SerializeField]
    private float radius = 10f;
    [SerializeField]
    private float maxLevel = 100f;

    private float level;

    public DamageInfo.DamageType SearchingType
    {
        get { return searchingType; }
    }

    public LevelEvent OnLevelChanged
    {
        get { return onLevelChanged; }
    }

    private void Update()
    {
        float current = 0f;
        foreach (var zone in Physics.OverlapSphere(transform.position, radius, LayerMask.GetMask(searchingType.ToString()), QueryTriggerInteraction.Collide))
        {
            current = Mathf.Max(current, maxLevel * (1f - Vector3.Distance(transform.position, zone.transform.position) / radius));
        }
        if (current != level)
        {
            level = current;
            onLevelChanged.Invoke(level);
        }
    }
}

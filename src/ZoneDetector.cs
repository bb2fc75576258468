using System;
using UnityEngine;
using UnityEngine.Events;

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

    public DamageInfo.DamageType SearchingType
    {
        get { return searchingType; }
    }

    public LevelEvent OnLevelChanged
    {
        get { return onLevelChanged; }
    }
}

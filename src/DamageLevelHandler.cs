using UnityEngine;

/// <summary>
/// A level from 0 to maxLevel that, like bleeding, hurts the player over time while it is above
/// the threshold. Nothing lowers it by itself; a level reload starts it from 0.
/// </summary>
public abstract class DamageLevelHandler : MonoBehaviour
{
    [SerializeField]
    private float maxLevel = 100;

    [SerializeField]
    private float damageThreshold = 10;

    [SerializeField]
    private AnimationCurve damageOverLevel = AnimationCurve.Linear(0, 0, 100, 5f);

    private DamageInfo damage;

    public float Level { get; private set; }

    protected abstract DamageInfo.DamageType DamageType { get; }

    protected virtual void OnEnable()
    {
        EventManager.Instance.OnLevelReloadEnd += ResetLevel;
    }

    protected virtual void OnDisable()
    {
        EventManager.Instance.OnLevelReloadEnd -= ResetLevel;
    }

    private void Awake()
    {
        damage = new DamageInfo(0, null, DamageType);
    }

    private void Update()
    {
        if (Level > damageThreshold)
        {
            damage.Damage = damageOverLevel.Evaluate(Level) * Time.deltaTime;
            Singleton<Player>.Instance.DamageHandler.Damage(damage);
        }
    }

    protected void Raise(float amount)
    {
        Level = Mathf.Clamp(Level + amount, 0, maxLevel);
    }

    private void ResetLevel()
    {
        Level = 0;
    }
}

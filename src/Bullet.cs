/*
 * Holds one fired shot's parameters as public fields; the constructor only copies its arguments,
 * so nothing here checks ranges or nulls and any holder can change a field later.
 */
using UnityEngine;

public class Bullet
{
    public float damage;
    public float fireRange;
    public float dispersion;
    public float penetrationPower;
    public int penetrationsCount;
    public AnimationCurve damageFalloff;
    public AnimationCurve penetrationPowerOverDistance;
    public AnimationCurve forceOverDistance;

    /// <summary>
    /// The argument order differs from the field order: damageFalloff comes before
    /// penetrationsCount and penetrationPower.
    /// </summary>
    public Bullet(float damage, float fireRange, float dispersion, AnimationCurve damageFalloff, int penetrationsCount,
        float penetrationPower, AnimationCurve penetrationPowerOverDistance, AnimationCurve forceOverDistance)
    {
        this.damage = damage;
        this.fireRange = fireRange;
        this.dispersion = dispersion;
        this.damageFalloff = damageFalloff;
        this.penetrationsCount = penetrationsCount;
        this.penetrationPower = penetrationPower;
        this.penetrationPowerOverDistance = penetrationPowerOverDistance;
        this.forceOverDistance = forceOverDistance;
    }
}

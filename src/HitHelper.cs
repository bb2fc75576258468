/*
 * Resolves a hitscan shot by raycasting from a transform with random spread. The hit is then
 * applied to whatever the collider carries: IDestroyable damage, a physics impulse, a
 * DamageHandler, hit effects and a damage sensor. Damage, force and penetration power scale
 * through the bullet's curves with the hit distance taken as a fraction of the fire range. When
 * penetrations remain and the surface is ballistic, the bullet is modified and a secondary ray is
 * cast recursively from a new point. Every ray is reported through OnMakeShoot with its
 * isSecondary flag.
 */
using Sensors;
using System;
using UnityEngine;

public static class HitHelper
{
    static readonly float maxSpeedOnHitChange = 0.5f;

    public static void MakeShoot(Bullet bullet, Transform originTransform, LayerMask layerMask, 
         QueryTriggerInteraction hitTrigger, Action<Vector3, Vector3, float, bool> OnMakeShoot, DamageSensorDataProvider dataProvider)
    {
        // Local z stays 1 while x and y get random offsets in [-dispersion, dispersion], so a
        // dispersion of 0.1 tilts the ray by up to about 5.7 degrees per axis.
        var spreadVector = Vector3.one;
        spreadVector.x = UnityEngine.Random.Range(-bullet.dispersion, bullet.dispersion);
        spreadVector.y = UnityEngine.Random.Range(-bullet.dispersion, bullet.dispersion);
        spreadVector = originTransform.TransformDirection(spreadVector);

        DoShoot(originTransform, originTransform.position, bullet, spreadVector, false,
            layerMask, hitTrigger, OnMakeShoot, dataProvider);
    }

    static void DoShoot(Transform origin, Vector3 startPosition, Bullet bullet, Vector3 direction, bool isSecondary,
         LayerMask layerMask, QueryTriggerInteraction hitTrigger, Action<Vector3, Vector3, float, bool> OnMakeShoot, DamageSensorDataProvider dataProvider)
    {
        RaycastHit hit;

        if (Physics.Raycast(startPosition, direction, out hit, bullet.fireRange, layerMask, hitTrigger))
        {
            if (OnMakeShoot != null)
                OnMakeShoot(startPosition, direction, hit.distance, isSecondary);

            // Example: a hit at 25 of a 100 fire range gives 0.25; damage 40 with a falloff value
            // of 0.8 there deals 32. Clamping the curve to [0,1] keeps falloff from amplifying
            // damage.
            float relativeDistance = hit.distance / bullet.fireRange;
            float hitDamage = bullet.damage * Mathf.Clamp01(bullet.damageFalloff.Evaluate(relativeDistance));

            var destroyable = hit.collider.gameObject.GetComponent(typeof(IDestroyable)) as IDestroyable;

            if (destroyable != null)
            {
                destroyable.GetDamage(hitDamage, direction);
            }

            var body = hit.rigidbody;

            if (body)
            {
                // The force curve is not clamped; the impulse pushes along the inverted surface
                // normal at the hit point.
                float force = bullet.forceOverDistance.Evaluate(relativeDistance);
                body.AddForceAtPosition(-hit.normal * force, hit.point, ForceMode.Impulse);
            }

            var damageHandler = hit.collider.GetComponent<DamageHandler>();

            if (damageHandler)
            {
                damageHandler.Damage(new DamageInfo(hitDamage, origin, DamageInfo.DamageType.Physical));
            }

            var SFXHit = hit.collider.gameObject.GetComponent<SFX.SFXHitManager>();

            if (SFXHit != null)
            {
                SFXHit.OnHit(hit);
            }

            // Sensor damage is forwarded only when a data provider is given and it reports
            // detecting this collider's sensor.
            if(dataProvider)
            {
                DamageSensor sensor = hit.collider.gameObject.GetComponent<DamageSensor>();
                if(dataProvider.IsDetecting(sensor) && sensor)
                {
                    sensor.HandleDamage(dataProvider);
                }
            }

            if (bullet.penetrationsCount > 0)
            {
                var ball = hit.collider.GetComponent<Decorations.BallisticObject>();
                if (ball != null)
                {
                    float penetrationPower = Mathf.Clamp01(bullet.penetrationPowerOverDistance.Evaluate(relativeDistance)) * bullet.penetrationPower;
                    // This is the absolute cosine between the normal and the ray: 1 for a head-on
                    // hit, near 0 for a grazing one.
                    float angle = Mathf.Abs(Vector3.Dot(hit.normal, direction.normalized));
                    var type = ball.GetInterationType(penetrationPower, angle);
                    if (type != Decorations.BallisticObject.InterationType.NonPenetration)
                    {
                        // Each penetration or deflection spends one count, which limits recursion
                        // to the bullet's initial penetration count.
                        bullet.penetrationsCount--;
                        direction = ball.GetNewDirection(direction, hit.normal, type);
                        bullet = ball.ModifyBullet(bullet, type);
                        DoShoot(origin, ball.GetModifiedPosition(hit.point, hit.normal, type), bullet, direction, true, 
                            layerMask, hitTrigger, OnMakeShoot, dataProvider);
                    }
                }
            }
        }
        else
        {
            // On a miss nothing is damaged, and the callback receives the full fire range as the
            // distance.
            if (OnMakeShoot != null)
                OnMakeShoot(startPosition, direction, bullet.fireRange, isSecondary);
        }
    }
}

using UnityEngine;

namespace Decorations
{
    /// <summary>
    /// What a bullet does on this surface: a grazing shot ricochets, a shot with enough power goes
    /// through (weakened), anything else stops here.
    /// </summary>
    public class BallisticObject : MonoBehaviour
    {
        public enum InterationType
        {
            NonPenetration,
            Penetration,
            Ricochet
        }

        [SerializeField]
        private float hardness = 30f;
        [SerializeField, Range(0f, 1f)]
        private float ricochetAngle = 0.3f;
        [SerializeField, Range(0f, 1f)]
        private float damageKept = 0.5f;

        /// <summary>
        /// angle is the absolute cosine between the surface normal and the shot (1 head-on).
        /// </summary>
        public InterationType GetInterationType(float penetrationPower, float angle)
        {
            if (angle < ricochetAngle)
                return InterationType.Ricochet;
            return penetrationPower >= hardness ? InterationType.Penetration : InterationType.NonPenetration;
        }

        public Vector3 GetNewDirection(Vector3 direction, Vector3 normal, InterationType type)
        {
            return type == InterationType.Ricochet ? Vector3.Reflect(direction, normal) : direction;
        }

        public Bullet ModifyBullet(Bullet bullet, InterationType type)
        {
            bullet.damage *= damageKept;
            bullet.penetrationPower -= hardness;
            return bullet;
        }

        /// <summary>
        /// A ricochet goes on from just outside the surface, a penetration from just inside it (a ray
        /// does not hit the collider it starts in).
        /// </summary>
        public Vector3 GetModifiedPosition(Vector3 point, Vector3 normal, InterationType type)
        {
            return point + normal * (type == InterationType.Ricochet ? 0.01f : -0.01f);
        }
    }
}

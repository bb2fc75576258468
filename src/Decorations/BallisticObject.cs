using System;
using UnityEngine;

namespace Decorations
{
    public class BallisticObject : MonoBehaviour
    {
        public enum InterationType
        {
            NonPenetration,
            Penetration,
            Ricochet
        }

        public InterationType GetInterationType(float penetrationPower, float angle)
        {
            throw new NotImplementedException();
        }

        public Vector3 GetNewDirection(Vector3 direction, Vector3 normal, InterationType type)
        {
            throw new NotImplementedException();
        }

        public Bullet ModifyBullet(Bullet bullet, InterationType type)
        {
            throw new NotImplementedException();
        }

        public Vector3 GetModifiedPosition(Vector3 point, Vector3 normal, InterationType type)
        {
            throw new NotImplementedException();
        }
    }
}

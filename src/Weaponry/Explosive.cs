/*
 * Runs an explosion. A trigger sphere of damageRadius, added on enable, tracks the colliders
 * inside it. A single Explode call goes through those colliders and skips any hidden behind
 * something on explosionMask. Each visible target takes damage through IDestroyable and
 * DamageHandler, a contusion on its audio controller, and an outward impulse. Damage and force
 * come from curves over distance divided by damageRadius, and the handled sets make each component
 * take effect once per explosion even when it owns several colliders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Weaponry
{
    public class Explosive : MonoBehaviour
    {
        /// <summary>
        /// These sets are shared by all instances, are cleared at the start of each Explode, and
        /// matter only within that call.
        /// </summary>
        private static HashSet<IDestroyable> handledDestroyables = new HashSet<IDestroyable>();
        private static HashSet<DamageHandler> handledDamageHandler = new HashSet<DamageHandler>();
        private static HashSet<Rigidbody> handledRigidBodies = new HashSet<Rigidbody>();

        [SerializeField]
        private float damageRadius = 10f;
        [SerializeField]
        private LayerMask explosionMask;
        /// <summary>
        /// The default falls from 30 at the centre to 0 at the edge, so half the radius gives 15.
        /// </summary>
        [SerializeField]
        private AnimationCurve damageOverDistance = AnimationCurve.Linear(0f, 30f, 1f, 0f);
        /// <summary>
        /// The default falls from 800 at the centre to 10 at the edge, so half the radius gives
        /// 405.
        /// </summary>
        [SerializeField]
        private AnimationCurve forceOverDistance = AnimationCurve.Linear( 0f, 800f, 1f, 10f);

        [SerializeField]
        private UnityEvent onExplosion;

        /// <summary>
        /// Built once and reused, with only Damage changed for each target.
        /// </summary>
        private DamageInfo info;

        private bool isExploded;
        /// <summary>
        /// The radius is set once, when the sphere is created, so later changes to damageRadius do
        /// not resize it.
        /// </summary>
        private SphereCollider collider;

        private List<Collider> objectsInVolume = new List<Collider>();

        private void OnEnable()
        {
            if (collider == null)
            {
                // Created on first enable only; enabling again after a disable keeps the existing
                // sphere.
                collider = gameObject.AddComponent<SphereCollider>();
                collider.radius = damageRadius;
                collider.isTrigger = true;
            }
        }

        public void Explode()
        {
            // An Explosive goes off at most once, since isExploded is never reset.
            if (isExploded) return;
            isExploded = true;
            onExplosion.Invoke();

            handledDestroyables.Clear();
            handledDamageHandler.Clear();
            handledRigidBodies.Clear();

            foreach (var collider in objectsInVolume)
            {
                // Skips colliders destroyed after they entered the volume.
                if (!collider) continue;
                var marker = collider.GetComponent<TargetMarker>();
                // Aims at the TargetMarker's shifted point when there is one, otherwise at the
                // collider's origin.
                var position = marker == null ? collider.transform.position : marker.GetShiftedPosition();
                RaycastHit hit;
                var hasBarier = GetBarier(position, out hit);
                Debug.Log(collider + " " + hit.collider);
                // The target counts as hit when nothing on the mask lies in between, or when the
                // first thing hit is that collider itself.
                if (!hasBarier || hit.collider == collider)
                {
                    var destroyable = collider.GetComponentInChildren<IDestroyable>();
                    // The curves take the distance as a fraction of the radius.
                    var damage = damageOverDistance.Evaluate(Vector3.Distance(position, transform.position) / damageRadius);
                    if (destroyable != null && !handledDestroyables.Contains(destroyable))
                    {
                        destroyable.GetDamage(damage, Vector3.zero);
                        handledDestroyables.Add(destroyable);
                    }
                    // Searched from the root, so every collider of one hierarchy resolves to the
                    // same handler, and the set applies it once.
                    var damageHandler = collider.transform.root.GetComponentInChildren<DamageHandler>();
                    if (damageHandler != null && !handledDamageHandler.Contains(damageHandler))
                    {
                        if (info == null) info = new DamageInfo(0f, transform, DamageInfo.DamageType.Explosion);
                        info.Damage = damage;
                        damageHandler.Damage(info);
                        handledDamageHandler.Add(damageHandler);
                    }
                    var audioController = collider.transform.GetComponentInChildren<AudioMixedController>();
                    if (audioController)
                    {
                        audioController.OnContusion();
                    }

                    var force = forceOverDistance.Evaluate(Vector3.Distance(position, transform.position) / damageRadius);
                    var rigidbody = collider.GetComponentInChildren<Rigidbody>();
                    if (rigidbody != null && !rigidbody.isKinematic && !handledRigidBodies.Contains(rigidbody))
                    {
                        // The push points from the explosion toward the collider's transform, not
                        // the shifted aim point.
                        rigidbody.AddForce((collider.transform.position - this.transform.position).normalized * force, ForceMode.Impulse);
                        handledRigidBodies.Add(rigidbody);
                    }
                }
            }
        }

        public void OnDrawGizmosSelected()
        {
            Gizmos.color = new Color(1f, 0f, 0f, 0.3f);
            Gizmos.DrawSphere(this.transform.position, this.damageRadius);
            // 18 tilt steps times 72 turn steps make 1296 debug rays per draw, in rings from 5 to
            // 90 degrees off vertical.
            float stepAngle = 5f;
            Quaternion tiltStep = Quaternion.AngleAxis(stepAngle, Vector3.right);
            Quaternion turnStep = Quaternion.AngleAxis(stepAngle, Vector3.up);
            var currentVector = Vector3.up;
            for (int i = 0; i * stepAngle < 90; i++)
            {
                currentVector = tiltStep * currentVector;
                for (int j = 0; j * stepAngle < 360; j++)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(this.transform.position, currentVector, out hit, this.damageRadius, explosionMask.value))
                    {
                        Debug.DrawLine(this.transform.position, hit.point);
                    }
                    currentVector = turnStep * currentVector;
                }

            }
        }

        public bool GetBarier(Vector3 toPosition, out RaycastHit hit)
        {
            var direction = toPosition - this.transform.position;
            var ray = new Ray(this.transform.position, direction);
            // The ray length is the distance to the target, so only things up to the target's
            // point can block it.
            return Physics.Raycast(ray, out hit, direction.magnitude, explosionMask.value);
        }

        public void OnValidate()
        {
            // Keeps the radius at least 0.2, since Explode divides by it.
            if (damageRadius < 0.2f) {
                damageRadius = 0.2f;
            }
        }

        public void OnTriggerEnter(Collider other)
        {
            // Prevents duplicates, so OnTriggerExit's single Remove clears the entry.
            if (!objectsInVolume.Contains(other))
                objectsInVolume.Add(other);
        }
        public void OnTriggerExit(Collider other)
        {
            objectsInVolume.Remove(other);
        }
    }
}

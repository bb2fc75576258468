/*
 * A tripwire between this object and target. On play start it builds a child trigger capsule along
 * the line between them. It fires onTrigger once when a collider whose root has a TargetMarker
 * enters after delay seconds, 4 by default.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Weaponry
{
    [RequireComponent(typeof(LineRenderer))]
    [ExecuteInEditMode]
    public class WireDetonator : MonoBehaviour
    {
        [SerializeField]
        private Transform target;
        [SerializeField]
        private float delay = 4f;
        [SerializeField]
        private float width = 0.1f;
        [SerializeField]
        private float triggerRadius = 0.5f;

        [SerializeField]
        private UnityEvent onTrigger;

        private float startTime;
        private bool isTriggered;

        [SerializeField, HideInInspector]
        private LineRenderer renderer;
        public LineRenderer Renderer
        {
            get
            {
                if (renderer == null)
                {
                    renderer = GetComponent<LineRenderer>();
                }
                if (renderer == null)
                {
                    renderer = gameObject.AddComponent<LineRenderer>();
                }
                return renderer;
            }
        }

        void Start()
        {
            // ExecuteInEditMode also runs Start in the editor, so the capsule is built only in
            // play mode.
            if (!Application.isPlaying)
                return;
            var colliderGO = new GameObject("Trigger");
            colliderGO.transform.SetParent(this.transform);
            // The child sits at the midpoint between this object and the target.
            colliderGO.transform.position = (this.transform.position + target.position) * 0.5f;
            // LookAt turns the child's z-axis toward this object, so direction 2, the z-axis, lays
            // the capsule along the wire.
            colliderGO.transform.LookAt(this.transform);
            // Shares this object's layer, so layer-based collision settings treat it the same way.
            colliderGO.layer = gameObject.layer;

            var capsuleCollider = colliderGO.AddComponent<CapsuleCollider>();
            // This is half the wire's length: ends 6 apart give distance 3 and height 6, with the
            // caps reaching both ends.
            float distance = Vector3.Distance(transform.position, colliderGO.transform.position);
            capsuleCollider.direction = 2;
            capsuleCollider.height = distance * 2;
            capsuleCollider.radius = triggerRadius;
            capsuleCollider.isTrigger = true;

            startTime = Time.time;
        }

        public void OnTriggerEnter(Collider other)
        {
            // Entries before delay seconds have passed since Start are ignored.
            if (Time.time - startTime < delay)
                return;

            if (isTriggered)
                return;
            
            if (other.transform.root.GetComponent<TargetMarker>())
            {
                isTriggered = true;
                onTrigger.Invoke();
            }
        }
    }
}

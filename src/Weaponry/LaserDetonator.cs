/*
 * A laser tripwire. After delay seconds it records the distance to the first hit along its forward
 * ray as a baseline, or -1 when nothing is hit. Each frame it then draws the beam to the hit point
 * or to maxDistance, and it fires onTrigger once if the hit distance moves beyond threshold from
 * the baseline. A collider whose root has a TargetMarker entering this object's trigger also fires
 * it, through the same once-only isTriggered flag. Update stays idle until TurnOn sets isReady.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Weaponry
{
    [RequireComponent(typeof(LineRenderer))]
    [ExecuteInEditMode]
    public class LaserDetonator : MonoBehaviour
    {
        private bool isTriggered;
        private bool isReady;
        [SerializeField]
        private UnityEvent onTrigger;
        [SerializeField]
        private float delay = 1f;
        [SerializeField]
        private float threshold = 0.1f;
        [SerializeField]
        private float width = 0.1f;
        [SerializeField]
        private float maxDistance = 20f;

        /// <summary>
        /// The baseline distance set by TurnOn.
        /// </summary>
        [SerializeField, HideInInspector]
        private float previousDistance;

        [SerializeField, HideInInspector]
        private LineRenderer renderer;
        /// <summary>
        /// Uses the LineRenderer on this object and adds one if none is found.
        /// </summary>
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
        [SerializeField]
        private LayerMask hitMask;


        private void Start()
        {
            Invoke("TurnOn", delay);
        }

        private void TurnOn()
        {
            RaycastHit hit;
            if (GetHit(out hit))
            {
                previousDistance = hit.distance;
            }
            else
            {
                // With -1 as the baseline, any later hit triggers once threshold is below 1: a hit
                // at 5 differs by 6.
                previousDistance = -1f;
            }
            isReady = true;
        }

        private bool GetHit(out RaycastHit outHit)
        {
            return Physics.Raycast(new Ray(transform.position, transform.forward), out outHit, maxDistance, hitMask.value);
        }

        private void Update()
        {
            if (!isReady)
            {
                return;
            }

            var currentRenderer = Renderer;
            if (currentRenderer == null)
            {
                return;
            }
            currentRenderer.SetVertexCount(2);
            currentRenderer.SetPosition(0, transform.position);
            currentRenderer.SetWidth(width, width);
            RaycastHit hit;
            if (GetHit(out hit))
            {
                currentRenderer.SetPosition(1, hit.point);
                // Example: baseline 8 and a hit now at 7.8 differ by 0.2 > 0.1, so the detonator
                // fires.
                if (!isTriggered && Mathf.Abs(hit.distance - previousDistance) > threshold)
                {
                    onTrigger.Invoke();
                    isTriggered = true;
                }
            }
            else
            {
                // When nothing is hit the beam is drawn at full length, and no trigger happens
                // even if the baseline was a hit.
                currentRenderer.SetPosition(1, transform.position + transform.forward * maxDistance);
            }
        }

        public void OnTriggerEnter(Collider other)
        {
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

/*
 * Fires onTrigger once when a collider whose root object has a TargetMarker enters this object's
 * trigger. Entries during the first delay seconds after Start, 4 by default, are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Weaponry
{

    public class TriggerDetonator : MonoBehaviour
    {
        [SerializeField]
        private float delay = 4f;
        [SerializeField]
        private UnityEvent onTrigger;
        private float startTime;
        private bool isTriggered;

        void Start()
        {
            startTime = Time.time;
        }

        void OnTriggerEnter(Collider other)
        {
            // Example: with Start at 10 s and delay 4, an entry at 12 s is ignored and one at 14 s
            // counts.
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

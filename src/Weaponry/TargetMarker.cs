/*
 * Marks an object as a target. It gives an aim point offset from its transform and reports whether
 * it can still be shot, which requires a PlayerDamageHandler in its children with health above 0.
 */
using UnityEngine;

namespace Weaponry
{
    public class TargetMarker : MonoBehaviour
    {
        [SerializeField]
        private Vector3 targetShift;

        private PlayerDamageHandler playerDamageHandler;

        private void Start()
        {
            playerDamageHandler = GetComponentInChildren<PlayerDamageHandler>();
        }

        public Vector3 GetShiftedPosition()
        {
            // targetShift is in local space, so the aim point moves, rotates and scales with the
            // object.
            return this.transform.TransformPoint(targetShift);
        }

        public bool IsShootable()
        {
            return playerDamageHandler && playerDamageHandler.CurrentHealth > 0;
        }
    }
}

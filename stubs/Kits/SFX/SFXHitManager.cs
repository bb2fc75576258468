// Stand-in for the hit-effects kit's SFX.SFXHitManager (kit not available here).
using UnityEngine;

namespace SFX
{
    public class SFXHitManager : MonoBehaviour
    {
        public void OnHit(RaycastHit hit)
        {
        }
    }
}

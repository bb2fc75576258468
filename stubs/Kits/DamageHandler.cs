// Stand-in for the first-person controller kit's DamageHandler (kit not available here).
using UnityEngine;

public class DamageHandler : MonoBehaviour
{
    public virtual void Damage(DamageInfo info)
    {
    }
}

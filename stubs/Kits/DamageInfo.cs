// Stand-in for the first-person controller kit's DamageInfo (kit not available here).
using UnityEngine;

public class DamageInfo
{
    public enum DamageType
    {
        Unknown,
        KillZone,
        Fall,
        Impact,
        Bullet,
        Explosion,
        Physical,
        Radiation,
        Chemical,
        Heat,
        Psycho,
        Hungry,
        Thirsty,
        Bleeding
    }

    public DamageInfo(float damage, Transform source, DamageType type)
    {
        Damage = damage;
        Source = source;
        Type = type;
    }

    public float Damage { get; set; }
    public Transform Source { get; set; }
    public DamageType Type { get; set; }
}

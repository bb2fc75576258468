/*
 * Item properties with a strength value: Feature holds only Power, and ArmorFeature adds a
 * protection type. ArmorFeature equality and hash code use Type alone, so features of the same
 * type but different Power are equal, and a set or dictionary keeps one per type.
 */
using System;

public abstract class Feature
{
    protected Feature()
    {

    }

    public int Power { get; set; }
}

public class ArmorFeature : Feature, IEquatable<ArmorFeature>
{
    public enum TYPE
    {
        Chemical,
        Heat,
        Psycho,
        Radiation,
        Slowdown,

        /// <summary>
        /// Kept last so its value, 5, equals the number of types before it.
        /// </summary>
        SlotsCount
    }

    public ArmorFeature(TYPE type, int power)
    {
        Type = type;
        Power = power;
    }

    public TYPE Type { get; private set; }

    public bool Equals(ArmorFeature other)
    {
        if (ReferenceEquals(other, null))
            return false;

        if (ReferenceEquals(this, other))
            return true;

        return Type == other.Type;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is ArmorFeature))
            return false;

        return Equals((ArmorFeature) obj);
    }

    public override int GetHashCode()
    {
        return Type.GetHashCode();
    }
}

/// <summary>
/// Interface for clarify container object.
/// </summary>
public interface IDestroyable {
    /// <summary>
    /// The position argument lets the receiver react where the hit landed.
    /// </summary>
    void GetDamage(float damage, UnityEngine.Vector3 position);
}

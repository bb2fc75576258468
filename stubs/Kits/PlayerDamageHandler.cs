// Stand-in for the first-person controller kit's PlayerDamageHandler (kit not available here).
public class PlayerDamageHandler : DamageHandler
{
    public float CurrentHealth { get; protected set; }
}

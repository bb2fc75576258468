/// <summary>
/// Cheat names, the first word of a cheat line.
/// </summary>
public static class Cheats
{
    public const string EnergyCheat = "energy";
}

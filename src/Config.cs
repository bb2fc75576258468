/*
 * Holds gameplay tuning constants shared across the program and turns caliber enum values into
 * display strings for ammo.
 */
using UnityEngine;

public static class Config
{
    public const int maxIconSizeX = 8;

    public const int maxThrowPower = 1;
    public const int minThrowPower = 1;
    public const int minRunEnergy = 20;

    public const int flashlightTime = 100;
    public const int flashlightBlinkCount = 15;

    public const int itemViewDistance = 2;

    public const int crosshairViewDistance = 200;

    public const int maxNPCWeight = 100;

    public const int maxWeight = 70;

    public const int overloadWeight = 80;

    public const int overloadEnergyDelta = 1;

    public const int energyKit = 2;

    /// <summary>
    /// A static field rather than a const, so it can be switched at runtime.
    /// </summary>
    public static bool endlessFlashlight = false;

    /// <summary>
    /// Each listed caliber maps to a fixed text, some with a comma as decimal separator, such as
    /// 12,7x99.
    /// </summary>
    public static string GetAmmoName(CALIBER caliber)
    {
        switch (caliber)
        {
            case CALIBER._0x223:
                return ".223";
            case CALIBER._0x45:
                return ".45";
            case CALIBER._12x76:
                return "12x76";
            case CALIBER._12x7x99:
                return "12,7x99";
            case CALIBER._12х70:
                return "12x70";
            case CALIBER._5x45x39:
                return "5,45x39";
            case CALIBER._5x56x45:
                return "5,56x45";
            case CALIBER._5x7x28:
                return "5,7x28";
            case CALIBER._7x62x51:
                return "7,62x51";
            case CALIBER._7x62x54:
                return "7,62x54";
            case CALIBER._7x62х39:
                return "7,62x39";
            case CALIBER._9x21:
                return "9x21";
            case CALIBER._9х18:
                return "9x18";
            case CALIBER._9х19:
                return "9x19";
            case CALIBER._9х39:
                return "9x39";
        }

        // Reached only for a value that has no case above; logs the value and returns an empty
        // name.
        Debug.LogError("Unknown caliber: " + caliber);

        return string.Empty;
    }

}

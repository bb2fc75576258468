/// <summary>
/// Rounds value in place to digits decimals through double, ties to even.
/// </summary>
public static class MathfHelper
{
    public static void Round(ref float value, int digits)
    {
        value = (float)System.Math.Round(value, digits);
    }
}

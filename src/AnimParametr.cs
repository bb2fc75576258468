/// <summary>
/// Animation parameters (constants).
/// </summary>
public static class AnimParametr
{
    public const string Fire = "Fire";
    public const string Empty = "Empty";
    public const string Reload = "Reload";
    public const string ZoomOn = "ZoomOn";
    public const string ZoomOff = "ZoomOff";
    public const string AttachSilencer = "AttachSilencer";
    public const string DetachSilencer = "DetachSilencer";
    public const string PutAway = "PutAway";
    public const string Retrive = "Retrive";
    /// <summary>
    /// The identifier Move stores the text "MoveSpeed", so code referring to Move uses a name that
    /// differs from the string it passes.
    /// </summary>
    public const string Move = "MoveSpeed";
    public const string Run = "Run";
}
/// <summary>
/// Types of caliber
/// </summary>
public enum CALIBER
{
    /// <summary>
    /// None is declared first, so it has the value zero and is the default for any CALIBER field
    /// that is never assigned.
    /// </summary>
    None,
    _9х19,
    _9х18,
    _9x21,
    _9х39,
    _5x56x45,
    _5x45x39,
    _5x7x28,
    _7x62x54,
    _7x62x51,
    _7x62х39,
    _0x45,
    _0x223,
    _12х70,
    _12x76,
    _12x7x99
}

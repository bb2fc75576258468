/// <summary>
/// Selects which axes a random move may use: none, one of three axis pairs, or all three axes.
/// </summary>
public enum RandomMoveCoordinates {
    None,
    XY,
    XZ,
    YZ,
    XYZ
}

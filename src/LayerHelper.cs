/// <summary>
/// layer's constants
/// </summary>
public static class LayerHelper
{
    /// <summary>
    /// Layer indices, not masks; shift with 1 &lt;&lt; value for raycast masks.
    /// </summary>
    public const int IGNORERAYCAST = 2;
    public const int PLAYERLAYER = 30;
}

/// <summary>
/// Event mode options.
/// </summary>
public enum GlobalEventMode
{
    /// <summary>
    /// Chooses whether a missing listener is accepted or treated as required.
    /// </summary>
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}

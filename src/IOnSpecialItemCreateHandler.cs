/// <summary>
/// Make your component implement this interface for receive callback when SpecialItemHolder get created
/// </summary>
public interface IOnSpecialItemCreateHandler {
    /// <summary>
    /// Receives the holder so handlers can read the newly created item.
    /// </summary>
    void OnItemCreated(SpecialItemHolder holder);
}

/// <summary>
/// Make your component implement this interface to initialize it when SpecialItemHolder get created.
/// </summary>
public interface IInitializableSpecialItem {
    /// <summary>
    /// Called once with the holder that owns this component.
    /// </summary>
    void Init(SpecialItemHolder holder);
}

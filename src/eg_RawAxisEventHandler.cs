/// <summary>
/// Returns platform-specific raw axis values.
/// 
/// <param name="id">The name of the axis to return</param>
/// <returns>The value of the axis</returns>
/// </summary>
public delegate float eg_RawAxisEventHandler(string id);

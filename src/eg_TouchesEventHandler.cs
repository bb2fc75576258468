/// <summary>
/// An eg_delegate that fires when a touch arrives
/// </summary>
public delegate void eg_TouchesEventHandler(eg_Touch touch);

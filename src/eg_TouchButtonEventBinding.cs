/// <summary>
/// Delegate for TouchButton event-bindings.
/// </summary>
	
public delegate void eg_TouchButtonEventBinding();

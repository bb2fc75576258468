using UnityEngine;

/// <summary>
/// Delegate for Touch changed event-bindings.
/// </summary>
	
public delegate void eg_TouchChangedEventBinding(UIControl control);

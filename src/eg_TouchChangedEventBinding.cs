using UnityEngine;
using UIControl = UnityEngine.UI.Button;

/// <summary>
/// Delegate for Touch changed event-bindings.
/// </summary>
	
public delegate void eg_TouchChangedEventBinding(UIControl control);

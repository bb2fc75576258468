/// <summary>
/// Event handler delegate for TouchButton actions
///
/// <param name="action">The action that should be performed by your game</param>
/// <param name="hold">Was this button held down?</param>
/// <returns>Did the action succeed?</returns>
/// </summary>
public delegate bool eg_TouchButtonActionEventHandler(string action, bool hold = false);

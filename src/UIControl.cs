using UnityEngine;

/// <summary>
/// A touch control of the HUD, registered with InputMobile through UIManager.
/// </summary>
public class UIControl : MonoBehaviour
{
}

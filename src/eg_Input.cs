using UnityEngine;

/// <summary>
/// Input buttons by name: a device button or key, or a touch control of that name.
/// </summary>
public static class eg_Input
{
    public static bool GetButtonDown(string button)
    {
        return Input.GetButtonDown(button) || InputMobile.GetButtonDown(button);
    }

    public static bool GetButtonUp(string button)
    {
        return Input.GetButtonUp(button) || InputMobile.GetButtonUp(button);
    }
}

/*
 * Maps input to player actions by overriding FPInput's hooks: named buttons from eg_Input, plus
 * raw keys "2" and "3", drive UI menus, inventory slots, the flashlight, weapons, zoom and
 * binoculars. Scroll-wheel zoom goes to EventManager only while binoculars are active or a sniper
 * is zoomed. Refresh raises OnDefaultState when neither the "Zoom" nor the "Freeze" state is
 * enabled.
 */
using UnityEngine;

public class eg_Touch
{
    public int FingerID;
    public Vector2 Position;
    public Vector2 DeltaPosition;
}

public sealed class FPInputMobile : FPInput
{
    private FPCamera m_FPCamera;
    public FPCamera FPCamera
    {
        get
        {
            // Caches the first FPCamera found under the root; if none exists, the search runs
            // again on every access.
            if (m_FPCamera == null)
            {
                m_FPCamera = transform.root.GetComponentInChildren<FPCamera>();
            }
            return m_FPCamera;
        }
    }

    protected override void InputAttack()
    {
        base.InputAttack();
    }

    protected override void InputMenu()
    {
        if (eg_Input.GetButtonDown("Menu"))
        {
            UIManager.Instance.CloseAndOpenOptions();
        }

        if (eg_Input.GetButtonDown("Inventory"))
        {
            UIManager.Instance.OnInventoryButtonClick();
        }

        if (eg_Input.GetButtonDown("Slot 1")) EventManager.Instance.UseSlot(1);

        if (eg_Input.GetButtonDown("Slot 2")) EventManager.Instance.UseSlot(2);

        if (eg_Input.GetButtonDown("Slot 3")) EventManager.Instance.UseSlot(3);

        if (eg_Input.GetButtonDown("Slot 4")) EventManager.Instance.UseSlot(4);

        if (eg_Input.GetButtonDown("Flashlight")) Player.Instance.FlashlightSwitch();

        if (eg_Input.GetButtonDown("InputHelp")) UIManager.Instance.PingPongHelp();

        if (eg_Input.GetButtonDown("Binoculars"))
        {
            // This early return skips only the binocular toggle, since it is the method's last
            // check.
            if (FPPlayer.Zoom.Active)
                return;
            FPPlayer.Binoculars.PingPong(true);
        }
    }

    protected override void InputSetWeapon()
    {
        // Raw keys "2" and "3" select weapon indices 0 and 1.
        if (Input.GetKeyDown("2"))
        {
            FPPlayer.WearWeapon.TryStart(0, true);
        }
        if (Input.GetKeyDown("3"))
        {
            FPPlayer.WearWeapon.TryStart(1, true);
        }
        if (eg_Input.GetButtonDown("HideWeapon"))
        {
            Player.Instance.SwitchWeaponHideState();
        }
    }

    protected override void InputCamera()
    {
        // With binoculars active, the Zoom button is ignored and the scroll wheel drives binocular
        // zoom instead.
        if (FPPlayer.Binoculars.Active)
        {
            MouseZoom();
            return;
        }
        // Zoom toggles on button release rather than press.
        if (eg_Input.GetButtonUp("Zoom"))
        {
            if (FPPlayer.Zoom.Active)
            {
                FPPlayer.Zoom.TryStop(true);
            }
            else
            {
                FPPlayer.Zoom.TryStart(true);
            }
        }
        if (FPPlayer.Zoom.Active && FPPlayer.IsSniper())
        {
            MouseZoom();
        }
    }


    private void MouseZoom()
    {
        var value = Input.GetAxis("Mouse ScrollWheel");
        if (value == 0) return;
        // Only the sign is passed on, so 0.1 and 2.5 both become 1 and -0.3 becomes -1.
        var direction = value > 0 ? 1 : -1;
        EventManager.Instance.UpdateZoom(direction);
    }

    public override void Refresh()
    {
        if (OnDefaultState != null && !StateEnabled("Zoom") && !StateEnabled("Freeze"))
        {
            OnDefaultState();
        }
    }

    /// <summary>
    /// Stays null until subscribed; Refresh checks for null before invoking it.
    /// </summary>
    public System.Action OnDefaultState;
}

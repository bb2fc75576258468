// Stand-in for the first-person controller kit's FPInput (kit not available here).
using UnityEngine;

public class FPInput : FPComponent
{
    [SerializeField] private Vector2 m_MouseLookSensitivity = new Vector2(5f, 5f);

    private FPPlayerEventHandler m_FPPlayer;
    private bool m_AllowGameplayInput = true;

    public FPPlayerEventHandler FPPlayer
    {
        get
        {
            if (m_FPPlayer == null)
            {
                m_FPPlayer = GetComponent<FPPlayerEventHandler>();
            }
            return m_FPPlayer;
        }
    }

    // Gameplay input off is the player's "Freeze" state.
    public bool AllowGameplayInput
    {
        get { return m_AllowGameplayInput; }
        set
        {
            m_AllowGameplayInput = value;
            FPPlayer.SetState("Freeze", !value, true);
        }
    }

    public Vector2 MouseLookSensitivity
    {
        get { return m_MouseLookSensitivity; }
        set { m_MouseLookSensitivity = value; }
    }

    internal Vector2 MoveInput { get; private set; }
    internal Vector2 LookInput { get; private set; }

    protected void Update()
    {
        InputMenu();
        if (!AllowGameplayInput)
        {
            MoveInput = LookInput = Vector2.zero;
            return;
        }
        MoveInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        LookInput = new Vector2(Input.GetAxis("Mouse X") * m_MouseLookSensitivity.x, Input.GetAxis("Mouse Y") * m_MouseLookSensitivity.y);
        InputAttack();
        InputSetWeapon();
        InputCamera();
    }

    protected virtual void InputAttack()
    {
    }

    protected virtual void InputMenu()
    {
    }

    protected virtual void InputSetWeapon()
    {
    }

    protected virtual void InputCamera()
    {
    }

    public virtual void Refresh()
    {
    }
}

// Stand-in for the first-person controller kit's FPController (kit not available here).
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FPController : FPComponent
{
    [SerializeField] private float m_WalkSpeed = 2.5f;
    [SerializeField] private float m_RunSpeed = 5f;
    [SerializeField] private float m_JumpSpeed = 4f;

    private CharacterController m_CharacterController;
    private FPInput m_Input;
    private Vector3 m_MoveDirection;
    private float m_VerticalSpeed;

    public bool Grounded
    {
        get { return m_CharacterController.isGrounded; }
    }

    public Vector3 Velocity
    {
        get { return m_CharacterController.velocity; }
    }

    public Vector3 MoveDirection
    {
        get { return m_MoveDirection; }
    }

    public Terrain Terrain
    {
        get
        {
            RaycastHit hit;
            return Physics.Raycast(transform.position, Vector3.down, out hit) ? hit.collider.GetComponent<Terrain>() : null;
        }
    }

    private bool CanMove
    {
        get { return !StateEnabled("Stuck") && !StateEnabled("Freeze") && !StateEnabled("Dead"); }
    }

    private void Awake()
    {
        m_CharacterController = GetComponent<CharacterController>();
    }

    private void Start()
    {
        m_Input = GetComponent<FPInput>();
        FPPlayerEventHandler player = GetComponent<FPPlayerEventHandler>();
        if (player != null)
        {
            player.Jump.StartCallbacks += Jump;
        }
    }

    private void Update()
    {
        Vector2 input = m_Input != null && CanMove ? m_Input.MoveInput : Vector2.zero;
        float speed = StateEnabled("Run") ? m_RunSpeed : m_WalkSpeed;
        m_MoveDirection = (transform.right * input.x + transform.forward * input.y) * speed;
        if (Grounded && m_VerticalSpeed < 0)
        {
            m_VerticalSpeed = 0;
        }
        m_VerticalSpeed += Physics.gravity.y * Time.deltaTime;
        m_CharacterController.Move((m_MoveDirection + Vector3.up * m_VerticalSpeed) * Time.deltaTime);
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
        Stop();
    }

    public void Stop()
    {
        m_MoveDirection = Vector3.zero;
        m_VerticalSpeed = 0;
    }

    private void Jump()
    {
        if (Grounded && CanMove)
        {
            m_VerticalSpeed = m_JumpSpeed;
        }
    }
}

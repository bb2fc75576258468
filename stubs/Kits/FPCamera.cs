// Stand-in for the first-person controller kit's FPCamera (kit not available here).
using System;
using UnityEngine;

public class FPCamera : FPComponent
{
    [SerializeField] private float m_PitchLimit = 80f;
    [SerializeField] private float m_BobStepLength = 1.5f;
    [SerializeField] private float m_ShakeDamping = 10f;

    private FPInput m_Input;
    private FPController m_Controller;
    private float m_Pitch;
    private float m_Yaw;
    private Vector2 m_Shake;
    private float m_StepDistance;

    public event Action BobStepCallback;

    public Transform Transform
    {
        get { return transform; }
    }

    public float ZoomOffset { get; set; }

    private FPController Controller
    {
        get
        {
            if (m_Controller == null)
            {
                m_Controller = GetComponentInParent<FPController>();
            }
            return m_Controller;
        }
    }

    private void Awake()
    {
        m_Pitch = ToSigned(transform.localEulerAngles.x);
        m_Yaw = (Controller != null ? Controller.transform : transform).eulerAngles.y;
    }

    private void Update()
    {
        if (m_Input == null)
        {
            m_Input = GetComponentInParent<FPInput>();
        }
        if (m_Input != null && !StateEnabled("Freeze") && !StateEnabled("Dead"))
        {
            m_Yaw += m_Input.LookInput.x;
            m_Pitch = Mathf.Clamp(m_Pitch - m_Input.LookInput.y, -m_PitchLimit, m_PitchLimit);
        }
        m_Shake = m_Shake * Mathf.Clamp01(1f - m_ShakeDamping * Time.deltaTime);
        Apply();
        UpdateBob();
    }

    public void AddForce2(Vector2 force)
    {
        m_Shake = m_Shake + force;
    }

    public void SetRotation(Vector2 eulerAngles)
    {
        m_Pitch = ToSigned(eulerAngles.x);
        m_Yaw = eulerAngles.y;
        Apply();
    }

    public void SnapZoom()
    {
        // Nothing is drawn here, so ZoomOffset already holds the zoom in full.
    }

    private void Apply()
    {
        if (Controller != null)
        {
            Controller.transform.eulerAngles = new Vector3(0, m_Yaw, 0);
            transform.localEulerAngles = new Vector3(m_Pitch + m_Shake.x, m_Shake.y, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(m_Pitch + m_Shake.x, m_Yaw + m_Shake.y, 0);
        }
    }

    private void UpdateBob()
    {
        if (Controller == null || !Controller.Grounded)
        {
            return;
        }
        Vector3 velocity = Controller.Velocity;
        velocity.y = 0;
        m_StepDistance += velocity.magnitude * Time.deltaTime;
        if (m_StepDistance >= m_BobStepLength)
        {
            m_StepDistance -= m_BobStepLength;
            BobStepCallback?.Invoke();
        }
    }

    private static float ToSigned(float angle)
    {
        return angle > 180f ? angle - 360f : angle;
    }
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A touch control of the HUD, registered with InputMobile through UIManager. A touch that goes
/// down or up counts for the input button of its name in the next frame.
/// </summary>
public class UIControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private string button = string.Empty;

    private int downFrame = -1;
    private int upFrame = -1;

    public string Button { get { return button; } }
    public bool Down { get { return downFrame == Time.frameCount - 1; } }
    public bool Up { get { return upFrame == Time.frameCount - 1; } }

    public void OnPointerDown(PointerEventData eventData)
    {
        downFrame = Time.frameCount;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        upFrame = Time.frameCount;
    }
}

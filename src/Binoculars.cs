using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The binoculars overlay. While open, the camera zooms in steps of zoomOffset (x1 .. zoomStepCount),
/// changed by its buttons or by OnUpdateZoom (the wheel).
/// </summary>
public class Binoculars : BaseUIWindow
{
    [SerializeField]
    private Button zoomIn;
    [SerializeField]
    private Button zoomOut;
    [SerializeField]
    private Text zoomText;
    [SerializeField]
    private float zoomOffset = -10f;
    [SerializeField]
    private int zoomStepCount = 3;

    private int zoom = 1;

    protected override void Awake()
    {
        base.Awake();
        zoomIn.onClick.AddListener(() => UpdateZoom(1));
        zoomOut.onClick.AddListener(() => UpdateZoom(-1));
        SetButtonsActive(false);
    }

    public void Open()
    {
        SetActive(true);
        SetButtonsActive(true);
        EventManager.Instance.OnUpdateZoom += UpdateZoom;
        SetZoom(1);
    }

    public void Close()
    {
        EventManager.Instance.OnUpdateZoom -= UpdateZoom;
        SetActive(false);
        SetButtonsActive(false);
        Singleton<Player>.Instance.FPCamera.ZoomOffset = 0f;
    }

    /// <summary>
    /// The layout editor shows the zoom buttons so they can be moved; they do nothing meanwhile.
    /// </summary>
    public void StartEditButtons()
    {
        SetButtonsActive(true);
        zoomIn.interactable = zoomOut.interactable = false;
    }

    public void StopEditButtons()
    {
        SetButtonsActive(isActive);
        zoomIn.interactable = zoomOut.interactable = true;
    }

    private void UpdateZoom(int step)
    {
        SetZoom(Mathf.Clamp(zoom + step, 1, zoomStepCount));
    }

    private void SetZoom(int value)
    {
        zoom = value;
        var camera = Singleton<Player>.Instance.FPCamera;
        camera.ZoomOffset = zoomOffset * zoom;
        camera.SnapZoom();
        zoomText.text = "x" + zoom;
    }

    private void SetButtonsActive(bool enable)
    {
        zoomIn.gameObject.SetActive(enable);
        zoomOut.gameObject.SetActive(enable);
    }
}

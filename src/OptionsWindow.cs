/*
 * Enable fills the sliders from Player without notifying, so opening the page writes nothing;
 * moving a slider then sets Player and records the value through PlayerSaveManager. The listeners
 * are attached in Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings page of the options screen: look and zoom sensitivity, kept in the settings that
/// Player.Load reads.
/// </summary>
public class OptionsWindow : BaseUIWindow
{
    [SerializeField]
    private Slider sensivity;
    [SerializeField]
    private Slider zoomSensivity;

    private void Start()
    {
        sensivity.onValueChanged.AddListener(SetSensivity);
        zoomSensivity.onValueChanged.AddListener(SetZoomSensivity);
    }

    public void Enable()
    {
        sensivity.SetValueWithoutNotify(Singleton<Player>.Instance.MouseLookSensivity);
        zoomSensivity.SetValueWithoutNotify(Singleton<Player>.Instance.ZoomSensivity);
        SetActive(true);
    }

    public void Disable()
    {
        SetActive(false);
    }

    private void SetSensivity(float value)
    {
        Singleton<Player>.Instance.MouseLookSensivity = value;
        // Look sensitivity is stored as a Vector2 with the same value on both axes, zoom
        // sensitivity as one float.
        PlayerSaveManager.UpdateSettings("sensivity", new Vector2(value, value));
    }

    private void SetZoomSensivity(float value)
    {
        Singleton<Player>.Instance.ZoomSensivity = value;
        PlayerSaveManager.UpdateSettings("zoomsensivity", value);
    }
}

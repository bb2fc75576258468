/*
 * Applies frame pacing at startup and, for a few known display resolutions, switches to a smaller
 * fullscreen resolution. The constructor fills the lookup table and sets the default frame rate,
 * and serialized inspector values replace the field defaults before Awake reads them.
 */
using System.Collections.Generic;
using UnityEngine;
public class GraphicsInitializator : MonoBehaviour
{
    [SerializeField]
    private int vSyncCount;
    [SerializeField]
    private int targetFrameRate;

    /// <summary>
    /// Keyed by the display resolution written as width, "x", height; the value is the width and
    /// height to render at instead.
    /// </summary>
    private Dictionary<string, int[]> resolutions;

    public GraphicsInitializator()
    {
        targetFrameRate = 30;
        resolutions = new Dictionary<string, int[]>();
        resolutions.Add("2560x1440", new int[] { 1280, 720 });
        resolutions.Add("1920x1200", new int[] { 1024, 640 });
        resolutions.Add("1920x1080", new int[] { 1024, 576 });
        resolutions.Add("1600x1200", new int[] { 1024, 768 });
        resolutions.Add("2048x1536", new int[] { 1024, 768 });
    }

    private void Awake()
    {
        QualitySettings.vSyncCount = vSyncCount;
        Application.targetFrameRate = targetFrameRate;
        var resolutionStr = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
        int[] resolution = null;
        // For an unlisted resolution, resolution stays null and the screen is left as it is. A
        // 1920x1080 display, for example, becomes 1024x576 fullscreen at 60 Hz.
        resolutions.TryGetValue(resolutionStr, out resolution);
        if (resolution != null)
        {
            Screen.SetResolution(resolution[0], resolution[1], true, 60);
        }
    }
}

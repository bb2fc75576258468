using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Opens a URL after a delay, 0.2 seconds by default. If OpenURL is called twice within the delay,
/// both delayed calls open the second URL, since only the latest one is stored.
/// </summary>
public class URLOpener : MonoBehaviour
{
    [SerializeField]
    private float delay = 0.2f;

    private string urlToOpen;
    public void OpenURL(string url)
    {
        this.urlToOpen = url;
        Invoke("DoOpenURL", delay);
    }

    private void DoOpenURL()
    {
        Application.OpenURL(urlToOpen);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class Crosshair : MonoBehaviour
{
    [SerializeField]
    private Image image;

    public void SetImageEnabled(bool enable)
    {
        image.enabled = enable;
    }
}

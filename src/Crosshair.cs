using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD crosshair: the weapon's own while one is out, the plain one otherwise.
/// </summary>
public class Crosshair : MonoBehaviour
{
    [SerializeField]
    private Image image;

    private Sprite plain;

    private void Awake()
    {
        plain = image.sprite;
    }

    private void OnEnable()
    {
        EventManager.Instance.OnUpdateCrosshair += UpdateView;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnUpdateCrosshair -= UpdateView;
    }

    public void SetImageEnabled(bool enable)
    {
        image.enabled = enable;
    }

    private void UpdateView(CrosshairSetup view)
    {
        image.sprite = view != null ? view.sprite : plain;
    }
}

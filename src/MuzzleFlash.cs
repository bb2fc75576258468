using UnityEngine;

/// <summary>
/// The flash at the muzzle: its light shines for a moment after each shot.
/// </summary>
[RequireComponent(typeof(Light))]
public class MuzzleFlash : MonoBehaviour
{
    [SerializeField]
    private float duration = 0.05f;

    private Light flash;

    private void Awake()
    {
        flash = GetComponent<Light>();
        flash.enabled = false;
    }

    public void Show()
    {
        flash.enabled = true;
        CancelInvoke("Hide");
        Invoke("Hide", duration);
    }

    private void Hide()
    {
        flash.enabled = false;
    }
}

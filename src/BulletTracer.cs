/*
 * Draws each shot reported by the sibling HitMaker as a Scene-view debug ray in the configured
 * color and for the configured seconds, while this component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(HitMaker))]
public class BulletTracer : MonoBehaviour
{
    [SerializeField]
    private float rayLifetime = 8.0f;

    [SerializeField]
    private Color rayColor = Color.red;

    private void OnEnable()
    {
        GetComponent<HitMaker>().OnMakeShoot += ShowBullet;
    }

    void ShowBullet(Vector3 origin, Vector3 direction, float distance, bool isSecondary)
    {
        Debug.DrawRay(origin, direction * distance, rayColor, rayLifetime);
    }

    private void OnDisable()
    {
        GetComponent<HitMaker>().OnMakeShoot -= ShowBullet;
    }
}

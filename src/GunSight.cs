/*
 * Holds inspector settings for a weapon sight and exposes them read-only: its type, scope sprite,
 * number of zoom steps, and a field-of-view offset that StartZoom returns.
 */
using UnityEngine;

public class GunSight : MonoBehaviour
{
    public enum TYPE { None, Sniper, ReflexSight }
    [SerializeField] private Sprite scopeView;
    [SerializeField] private TYPE type;
    [SerializeField] [Range(1f, 3f)] private int zoomStepCount = 1;
    [SerializeField] [Range(-1f, -14f)] private float fovOffset = -5f;

    public float StartZoom { get { return fovOffset; } }
    public TYPE Type { get { return type; } }
    public int ZoomStepCount { get { return zoomStepCount; } }
    public Sprite ScopeView { get { return scopeView; } }
}

// Stand-in for the first-person controller kit's SurfaceIdentifier (kit not available here).
using UnityEngine;

public class SurfaceIdentifier : MonoBehaviour
{
    public int Id;
}

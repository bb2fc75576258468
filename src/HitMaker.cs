using System;
using UnityEngine;

public class HitMaker : MonoBehaviour
{
    public event Action<Vector3, Vector3, float, bool> OnMakeShoot;
}

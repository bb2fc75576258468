/*
 * While enabled, forwards each bullet from EventManager's OnFireBullet to HitHelper.MakeShoot,
 * with the Transform of the FPCamera under this object and the serialized mask, trigger mode and
 * data provider.
 */
using System;
using Sensors;
using UnityEngine;

/// <summary>
/// Shoots every fired bullet from the player's camera.
/// </summary>
public class HitMaker : MonoBehaviour
{
    [SerializeField]
    private LayerMask hitMask = Physics.DefaultRaycastLayers;
    [SerializeField]
    private QueryTriggerInteraction hitTrigger = QueryTriggerInteraction.Ignore;
    [SerializeField]
    private DamageSensorDataProvider dataProvider;

    public event Action<Vector3, Vector3, float, bool> OnMakeShoot;

    private void OnEnable()
    {
        EventManager.Instance.OnFireBullet += MakeShoot;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnFireBullet -= MakeShoot;
    }

    private void MakeShoot(Bullet bullet)
    {
        // The camera is looked up on every shot, and OnMakeShoot is passed as its value at that
        // moment.
        HitHelper.MakeShoot(bullet, GetComponentInChildren<FPCamera>().Transform, hitMask, hitTrigger, OnMakeShoot, dataProvider);
    }
}

/*
 * Spawns a spent-shell prefab at a spawn point and throws it with physics. Init must run before
 * Eject, because Eject reads the stored character controller's velocity so the shell inherits the
 * player's movement. Eject then adds an impulse along the spawn point's forward axis and, when
 * spin is positive, a random torque.
 */
using UnityEngine;

[System.Serializable]
public class AmmoShell
{
    [SerializeField]
    GameObject prefab;

    [SerializeField]
    Transform ejectSpawnPoint;

    [SerializeField]
    float ejectPower = 0.2f;

    [SerializeField]
    float ejectSpin;

    CharacterController m_CharacterController;
    public void Init(CharacterController controller)
    {
        m_CharacterController = controller;
        // A missing prefab is only logged here; Eject later returns early on it, so no shell is
        // ever spawned.
        if (prefab == null)
        {
            Debug.LogError("[AmmoShell] null ammo prefab");
        }
    }

    public void Eject()
    {
        if (prefab == null)
        {
            return;
        }
        // create shell and throw it
        var bullet = Object.Instantiate(prefab);
        bullet.transform.position = ejectSpawnPoint.position;

        var body = bullet.GetComponent<Rigidbody>();
        if (body != null)
        {
            // throw away shell as player's fps controller
            body.velocity = m_CharacterController.velocity;

            // add force for fancy shell eject
            body.AddForce(ejectSpawnPoint.transform.forward * ejectPower, ForceMode.Impulse);

            // add spin for rolling effect
            if (ejectSpin > 0)
            {
                // A coin flip picks the torque sign, since the eulerAngles components of
                // Random.rotation are each in the 0 to 360 range and would otherwise always spin
                // one way.
                if (Random.value > 0.5f)
                {
                    body.AddRelativeTorque(-Random.rotation.eulerAngles * ejectSpin);
                }
                else
                {
                    body.AddRelativeTorque(Random.rotation.eulerAngles * ejectSpin);
                }
            }
        }
        else
        {
            Debug.LogError("[AmmoShell] null Rigidbody on ammo prefab");
        }
    }
}

/*
 * Each F10 press applies a fixed damage amount through the FPPlayerDamageHandler found on this
 * object once in Start.
 */
using UnityEngine;

public class DamageSelf : MonoBehaviour
{
    private FPPlayerDamageHandler m_damageHandler;

    [SerializeField]
    private float damage = 10f;

    private void Start()
    {
        m_damageHandler = GetComponent<FPPlayerDamageHandler>();
    }

    void Update ()
    {
        if(Input.GetKeyDown(KeyCode.F10))
        {
            m_damageHandler.Damage(damage);
        }
    }
}

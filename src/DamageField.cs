/*
 * Hurts players standing inside a trigger volume: entering adds them to a list and starts one
 * damage coroutine, which hits everyone listed with KillZone damage at random short intervals
 * until the list empties. Deactivate stops it and turns the trigger off for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageField : MonoBehaviour
{
    private enum STATE
    {
        None,
        Active,
        Damage,
        Disabled
    }
    /// <summary>
    /// Damage marks a running coroutine, so further entries do not start a second one.
    /// </summary>
    private STATE state;
    private Collider trigger;
    [SerializeField]
    private float damage = 1f;
    private List<Player> targetList = new List<Player>();

    public bool Active
    {
        get
        {
            return state == STATE.Active || state == STATE.Damage;
        }
    }
    
    void Awake()
    {
        // Awake forces trigger mode and the ignore-raycast layer so the field never blocks
        // movement or raycasts.
        trigger = GetComponent<Collider>();
        if (!trigger.isTrigger)
        {
            trigger.isTrigger = true;
        }
        if(gameObject.layer != LayerHelper.IGNORERAYCAST)
        {
            gameObject.layer = LayerHelper.IGNORERAYCAST;
        }
    }
    // Use this for initialization
    void Start()
    {
        state = STATE.Active;
    }

    public void Deactivate()
    {
        if (state == STATE.Damage)
        {
            // Stopping by name works because the coroutine is always started by its name string.
            StopCoroutine("Damage");
        }
        if (trigger.enabled)
        {
            trigger.enabled = false;
        }
        state = STATE.Disabled;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerHelper.PLAYERLAYER)
        {
            Player player = other.GetComponent<Player>();

            if (player != null)
            {
                // A player entering through two colliders is listed twice and hit twice per tick;
                // each exit removes one entry.
                targetList.Add(player);
                if (state != STATE.Damage)
                {
                    StartCoroutine("Damage");
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerHelper.PLAYERLAYER)
        {
            Player player = other.GetComponent<Player>();

            if (player != null)
            {
                targetList.Remove(player);
            }
        }
    }

    IEnumerator Damage()
    {
        state = STATE.Damage;
        while (targetList.Count > 0)
        {

            for (int i = 0; i < targetList.Count; ++i)
            {
                targetList[i].DamageHandler.Damage(new DamageInfo(damage, transform, DamageInfo.DamageType.KillZone));
            }

            // Each tick waits between 0.1 and 0.5 seconds, so damage per second varies from about
            // 2 to 10 times the damage value.
            yield return new WaitForSeconds(Random.Range(.1f, .5f));
        }
        // Reached once every target has left, ready for the next entry to restart the loop.
        state = STATE.Active;
    }
}

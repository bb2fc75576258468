/*
 * Saves the game whenever an object carrying a Player component enters this collider, which Start
 * forces into a trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CheckPoint : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Collider>().isTrigger = true;
    }

    public void OnTriggerEnter(Collider other)
    { 
        if(other.GetComponent<Player>() != null)
        {
            Singleton<ApplicationManager>.Instance.SaveGame();
        }
    }
}

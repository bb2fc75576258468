/*
 * Exposes a key and an integer id, both set in the Inspector; id starts at -1.
 */
using UnityEngine;

public class UniqueId : MonoBehaviour
{
    [SerializeField]
    string key;

    [SerializeField]
    int id = -1;

    public int Id
    {
        get
        {
            return id;
        }
    }

    public string Key
    {
        get
        {
            return key;
        }
    }
}

/*
 * An interactable object that loads another level through an entry in the shared spawn point data.
 * Start finds that entry by comparing stored hashes, and OnUse passes its destination or origin to
 * ChangeLevel depending on moveForward.
 */
using UnityEngine;

public class Teleport : MonoBehaviour, InteractionObject
{
    public Sprite GetSprite
    {
        get
        {
            return m_icon;
        }
    }

    public string GetName
    {
        get
        {
            return m_name;
        }
    }

    public void OnUse(Player player)
    {
        // An index of -1 means Start found no matching entry or no data, so only the error is
        // logged.
        if (spawnPointData != null && spawnPointIndex >= 0)
        {
            if (moveForward)
            {
                ApplicationManager.Instance.ChangeLevel(spawnPointData.spawnPointList[spawnPointIndex].to);
            }
            else
            {
                ApplicationManager.Instance.ChangeLevel(spawnPointData.spawnPointList[spawnPointIndex].from);
            }
        } else { 
            Debug.LogError("Set spawn at: " + name); 
        }
    }

    public bool CanInteract(Player player)
    {
        return true;
    }

    private void Start()
    {
        if (spawnPointData != null)
        {
            for (int i = 0; i < spawnPointData.spawnPointList.Count; i++)
            {
                // The first entry whose hash equals the stored one is used. If none matches, the
                // index stays -1 and OnUse will not change the level.
                if (spawnPointData.spawnPointList[i].GetHashCode() == spawnPointHash)
                {
                    spawnPointIndex = i;
                    break;
                }
            }
        }

        if (spawnPointIndex < 0)
        {
            Debug.LogWarning("Can't find spawnPoint with hash: " + spawnPointHash);
        }
    }
    
    [SerializeField]
    private Localization.LocalizedStringBundle m_name;

    [SerializeField]
    private Sprite m_icon;

    public SpawnPointData spawnPointData;

    [SerializeField, HideInInspector]
    private bool moveForward = false;

    [SerializeField, HideInInspector]
    private int spawnPointHash = -1;
    private int spawnPointIndex = -1;
}

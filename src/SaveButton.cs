/*
 * An interactable object that saves the game through ApplicationManager when used.
 */
using UnityEngine;

public class SaveButton : MonoBehaviour, InteractionObject
{
    public string GetName
    {
        get
        {
            return m_name;
        }
    }

    public Sprite GetSprite
    {
        get
        {
            return m_icon;
        }
    }

    public void OnUse(Player player)
    {
        ApplicationManager.Instance.SaveGame();
    }

    public bool CanInteract(Player player)
    {
        return true;
    }
    
    [SerializeField]
    private Localization.LocalizedStringBundle m_name;

    [SerializeField]
    private Sprite m_icon;

}

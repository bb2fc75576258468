/*
 * A container object in the world. Using it opens the shared drop-bag view on this box and plays
 * the open sound, and Close plays the close sound; subclasses may extend both. Its items live in
 * m_holder from the ItemHolder base, which ItemsCount reads and Clear empties.
 */
using UnityEngine;

public class Box : ItemHolder, InteractionObject
{
    [SerializeField]
    private Localization.LocalizedStringBundle    m_name;
    [SerializeField]
    private Sprite                  m_icon;
    [SerializeField]
    private Sprite                  m_photo;
    [SerializeField]
    private AudioClip               m_openSound;
    [SerializeField]
    private AudioClip               m_closeSound;

    public Sprite GetPhoto
    {
        get { return m_photo; }
    }

    public virtual void Close()
    {
        Singleton<AudioManager>.Instance.PlaySound(transform, m_closeSound);
    }

    public int ItemsCount
    {
        get { return m_holder.Count; }
    }

    public Sprite GetSprite
    {
        get { return m_icon; }
    }

    public string GetName
    {
        // Returning the bundle as a string relies on a conversion from the bundle type to string.
        get { return m_name; }
    }

    public void Clear()
    {
        m_holder.Clear();
    }

    public virtual void OnUse(Player player)
    {
        Singleton<DropBag>.Instance.Open(this);
        Singleton<AudioManager>.Instance.PlaySound(transform, m_openSound);
    }

    public bool CanInteract(Player player)
    {
        return true;
    }
}

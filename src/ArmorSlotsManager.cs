/*
 * Locks and unlocks a row of equipment slots, which are the children of this object, according to
 * how many slots the worn armor grants. Create and wear events add the SlotsCount feature power of
 * an armor item to a running total. Take-off and drop events subtract that power. After each
 * change, the total is applied to the children in order. The handlers are subscribed only between
 * OnEnable and OnDisable, so equipment changes made while this object is disabled do not change
 * the total.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmorSlotsManager : MonoBehaviour
{
    /// <summary>
    /// Running sum of SlotsCount powers from the armor currently counted; children whose index is
    /// below it are unlocked.
    /// </summary>
    private int openCount;
    protected Player playerInfo;
    [SerializeField]
    private Sprite unlockedItemSprite, lockedItemSprite;

    protected Player PlayerInfo
    {
        get
        {
            if(playerInfo == null)
            {
                playerInfo = FindObjectOfType<Player>();
            }
            return playerInfo;
        }
    }

    /// <summary>
    /// Example: with 5 children and count 2, children 0 and 1 get the unlocked sprite and an
    /// enabled frame, while children 2 to 4 get the locked sprite, have their item removed and
    /// their frame disabled. A count of zero or less locks every child. Each child needs both an
    /// Image and an EqupmentFrame component.
    /// </summary>
    private void SetUnlockedCount(int count)
    {
        for(int childIndex = 0; childIndex < transform.childCount; childIndex++)
        {
            var child = transform.GetChild(childIndex);
            var itemImage = child.GetComponent<Image>();

            bool unlocked = childIndex < count;
            itemImage.sprite = unlocked ? unlockedItemSprite : lockedItemSprite;

            var itemFrame = child.GetComponent<EqupmentFrame>();
            if(!unlocked)
            {
                itemFrame.RemoveItem();
            }
                
            itemFrame.enabled = unlocked;
        }
    }

    private void OnEnable()
    {
        // The slots opened by the armor worn stay open across a disable and enable.
        SetUnlockedCount(openCount);
        Equpment.Instance.OnCreateItem += OnItemWearedHandler;
        Equpment.Instance.OnWearItem += OnItemWearedHandler;
        Equpment.Instance.OnTakeOffItem += OnItemUnwearedHandler;
        Equpment.Instance.OnDropItem += OnItemUnwearedHandler;
    }

    private void OnDisable()
    {
        Equpment.Instance.OnCreateItem -= OnItemWearedHandler;
        Equpment.Instance.OnWearItem -= OnItemWearedHandler;
        Equpment.Instance.OnTakeOffItem -= OnItemUnwearedHandler;
        Equpment.Instance.OnDropItem -= OnItemUnwearedHandler;
    }

    /// <summary>
    /// An item that is not an ArmorItem, or armor without a SlotsCount feature, leaves the total
    /// unchanged; only the first SlotsCount feature found is used.
    /// </summary>
    private void OnItemWearedHandler(IconItem item)
    {
        var armor = item.Item as ArmorItem;
        if(armor == null)
        {
            return;
        }
        var slotsCountFeature = armor.Features.Find(x => x.Type == ArmorFeature.TYPE.SlotsCount);
        if(slotsCountFeature == null)
        {
            return;
        }
        openCount += slotsCountFeature.Power;
            SetUnlockedCount(openCount);
    }

    /// <summary>
    /// Subtracts the same feature power that the wear handler adds, so wearing and then removing
    /// one armor returns the total to its earlier value.
    /// </summary>
    private void OnItemUnwearedHandler(IconItem item)
    {
        var armor = item.Item as ArmorItem;
        if(armor == null)
        {
            return;
        }
        var slotsCountFeature = armor.Features.Find(x => x.Type == ArmorFeature.TYPE.SlotsCount);
        if(slotsCountFeature == null)
        {
            return;
        }

        openCount -= slotsCountFeature.Power;
        SetUnlockedCount(openCount);
    }
}

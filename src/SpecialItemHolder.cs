/*
 * Holds at most one worn special item. WearItem records the inventory icon item and spawns the
 * item's prefab through ObjectManager under the player camera. It then initializes the prefab's
 * canvas and every IInitializableSpecialItem component with this holder. When equipment reports
 * that same icon item taken off or dropped, the spawned object is destroyed, the take-off event is
 * raised and the template is cleared. The weared event is raised before the new object exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpecialItemHolder : MonoBehaviour
{
    private IconItem itemTemplate;
    [SerializeField]
    private UnityEvent onItemWeared;
    [SerializeField]
    private UnityEvent onItemTakeOff;
    private GameObject currentItem;

    private FPCamera playerCamera;

    public IconItem ItemTemplate => itemTemplate;
    public UnityEvent OnItemWeared => onItemWeared;
    public UnityEvent OnItemTakeOff => onItemTakeOff;
    public GameObject CurrentItem => currentItem;

    /// <summary>
    /// currentItem is not cleared on take-off. IsFree becomes true through Unity's destroyed-object
    /// null check, which applies only once the destroyed object is actually gone at the end of the
    /// frame.
    /// </summary>
    public bool IsFree => CurrentItem == null;

    private FPCamera PlayerCamera
    {
        get
        {
            if(playerCamera == null)
            {
                playerCamera = FindObjectOfType<FPCamera>();
            }
            return playerCamera;
        }
    }

    private void OnEnable()
    {
        Equpment.Instance.OnTakeOffItem += OnTakeOffItem;
        Equpment.Instance.OnDropItem += OnTakeOffItem;
    }

    private void OnDisable()
    {
        Equpment.Instance.OnTakeOffItem -= OnTakeOffItem;
        Equpment.Instance.OnDropItem -= OnTakeOffItem;
    }

    private void OnTakeOffItem(IconItem item)
    {
        var specialItem = item.Item as SpecialItem;
        // The comparison is by reference, so only the exact icon item that was worn triggers
        // removal.
        if(specialItem == null || item != itemTemplate)
        {
            return;
        }

        if(currentItem)
        {
            Destroy(currentItem);
            onItemTakeOff.Invoke();
        }
        itemTemplate = null;
    }

    public void WearItem(IconItem item)
    {
        var specialItem = item.Item as SpecialItem;
        if(specialItem == null)
        {
            return;
        }

        itemTemplate = item;
        // Wearing while another item is worn replaces it: the old object is destroyed without
        // raising the take-off event.
        if(currentItem)
        {
            Destroy(currentItem);
        }

        onItemWeared.Invoke();

        currentItem = ObjectManager.Instance.GetObject(specialItem.PrefabPath);
        currentItem.transform.SetParent(PlayerCamera.transform);
        currentItem.transform.localPosition = Vector3.zero;
        currentItem.transform.localRotation = Quaternion.identity;

        // The canvas detaches itself in Init, so components under it are no longer children of
        // currentItem when the next search runs. They receive OnItemCreated but not Init.
        var specialItemCanvas = currentItem.GetComponentInChildren<SpecialItemCanvas>();
        if(specialItemCanvas)
        {
            specialItemCanvas.Init(this);
        }
        var initializableComponents = currentItem.GetComponentsInChildren<IInitializableSpecialItem>();
        for(int i = 0; i < initializableComponents.Length; i++)
        {
            initializableComponents[i].Init(this);
        }
    }
}

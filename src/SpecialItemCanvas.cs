/*
 * A canvas carried inside a special item's prefab. It detaches itself so it sits at the scene root
 * and survives scene loads, then passes the holder to every child IOnSpecialItemCreateHandler. It
 * destroys itself when the holder raises its take-off event.
 */
using UnityEngine;

public class SpecialItemCanvas : MonoBehaviour
{
    private SpecialItemHolder holder;

    private void OnTakeOff()
    {
        // Destroy only takes effect at the end of the frame, so removing the listener afterward
        // still runs.
        Destroy(gameObject);
        if(holder)
        {
            holder.OnItemTakeOff.RemoveListener(OnTakeOff);
        }
    }

    public void Init(SpecialItemHolder holder)
    {
        this.holder = holder;
        holder.OnItemTakeOff.AddListener(OnTakeOff);

        // DontDestroyOnLoad applies only to root objects, so the canvas is unparented first. Its
        // transform is then reset to the origin.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        var handlers = GetComponentsInChildren<IOnSpecialItemCreateHandler>();
        for(int handlerIndex = 0; handlerIndex < handlers.Length; handlerIndex++)
        {
            handlers[handlerIndex].OnItemCreated(holder);
        }
    }
}

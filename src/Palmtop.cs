/*
 * Palmtop screen that hides the main UI while open. Close makes it invisible and input-transparent
 * at once, restores the main UI, fires onClose and destroys the object after destroyDelay seconds.
 */
using UnityEngine;
public class Palmtop : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.Events.UnityEvent onClose;
    [SerializeField]
    private float destroyDelay = 3;
    // Start is called before the first frame update
    void Start()
    {
        Singleton<UIManager>.Instance.IsVisible = false;
    }

    public void Close()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
        Singleton<UIManager>.Instance.IsVisible = true;
        Destroy(gameObject, destroyDelay);
        onClose.Invoke();
    }
}

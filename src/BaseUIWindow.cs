using UnityEngine;

/// <summary>
/// A window is shown and hidden through its CanvasGroup when it has one, otherwise through its
/// GameObject.
/// </summary>
public class BaseUIWindow : MonoBehaviour
{
    private CanvasGroup view;

    public bool isActive
    {
        get
        {
            if (view != null)
                return view.alpha == 1.0f;
            return gameObject.activeSelf;
        }
    }

    protected virtual void Awake()
    {
        view = GetComponent<CanvasGroup>();
    }

    public void SetActive(bool enable)
    {
        if (view != null)
        {
            view.alpha = enable ? 1 : 0;
            view.interactable = enable;
            view.blocksRaycasts = enable;
        }
        else
        {
            gameObject.SetActive(enable);
        }
    }
}

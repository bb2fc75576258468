using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The death window: its button restarts from the last save, and it closes when the reload ends.
/// </summary>
public class PopUpPlayerDie : BaseUIWindow
{
    [SerializeField]
    private Button restart;

    private void Start()
    {
        restart.onClick.AddListener(EventManager.Instance.RestartGame);
    }

    private void OnEnable()
    {
        EventManager.Instance.OnLevelReloadEnd += Close;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnLevelReloadEnd -= Close;
    }

    public void Open()
    {
        SetActive(true);
    }

    private void Close()
    {
        SetActive(false);
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks how many of a stack to move: from 1 to the count given, all at first.
/// </summary>
public class PopUpHowMany : BaseUIWindow
{
    /// <summary>
    /// What is done with the chosen count, e.g. UIManager.MoveForBuy.
    /// </summary>
    public delegate void Response(IconItem item, int count);

    [SerializeField]
    private Text countText;
    [SerializeField]
    private Button less, more, ok, cancel;

    private Response action;
    private IconItem item;
    private int count;
    private int maxCount;
    private Action clickCallback;

    protected override void Awake()
    {
        base.Awake();
        less.onClick.AddListener(() => SetCount(count - 1));
        more.onClick.AddListener(() => SetCount(count + 1));
        ok.onClick.AddListener(OnOkClick);
        cancel.onClick.AddListener(Close);
    }

    public void Open(Response action, IconItem item, int count, Action clickCallback)
    {
        this.action = action;
        this.item = item;
        this.clickCallback = clickCallback;
        maxCount = count;
        SetCount(count);
        SetActive(true);
    }

    private void SetCount(int value)
    {
        count = Mathf.Clamp(value, 1, maxCount);
        countText.text = count.ToString();
    }

    private void OnOkClick()
    {
        Close();
        action(item, count);
        if (clickCallback != null)
            clickCallback();
    }

    public void Close()
    {
        SetActive(false);
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the forced sale when the trader cannot pay the whole price: yes sells for all the
/// trader's money, no keeps the items.
/// </summary>
public class PopUpSell : BaseUIWindow
{
    [SerializeField]
    private Text message;
    [SerializeField]
    private Button yes;
    [SerializeField]
    private Button no;

    private Action forceSell;

    protected override void Awake()
    {
        base.Awake();
        yes.onClick.AddListener(OnYesClick);
        no.onClick.AddListener(Close);
    }

    private void OnEnable()
    {
        EventManager.Instance.OnTryForceSell += Show;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnTryForceSell -= Show;
    }

    private void Show(Action callback, float money)
    {
        forceSell = callback;
        message.text = string.Format("У торговца только {0:N2} RU. Продать за эти деньги?", money);
        SetActive(true);
    }

    private void OnYesClick()
    {
        forceSell();
        Close();
    }

    public void Close()
    {
        forceSell = null;
        SetActive(false);
    }
}

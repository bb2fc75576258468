using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offered when the trader cannot pay the whole sale: sell everything for the money the trader
/// has, yes or no.
/// </summary>
public class PopUpSell : BaseUIWindow
{
    [SerializeField]
    private Text question;
    [SerializeField]
    private Localization.LocalizedStringBundle questionFormat;
    [SerializeField]
    private Button yes;
    [SerializeField]
    private Button no;

    private Action sell;

    private void Start()
    {
        yes.onClick.AddListener(OnYesClick);
        no.onClick.AddListener(Close);
    }

    private void OnEnable()
    {
        EventManager.Instance.OnTryForceSell += Open;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnTryForceSell -= Open;
    }

    private void Open(Action callback, float money)
    {
        sell = callback;
        question.text = string.Format(questionFormat, money);
        SetActive(true);
    }

    private void OnYesClick()
    {
        sell();
        Close();
    }

    public void Close()
    {
        sell = null;
        SetActive(false);
    }
}

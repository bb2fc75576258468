/*
 * Adds click listeners to the Button on the same object and records them, so Clear removes only
 * those it added. The RequireComponent attribute keeps a Button present for GetComponent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class StartTradingButton : MonoBehaviour
{
    /// <summary>
    /// Every action passed to AddListener, in call order.
    /// </summary>
    List<UnityAction> listeners = new List<UnityAction>();

    public void AddListener(UnityAction action)
    {
        GetComponent<Button>().onClick.AddListener(action);
        listeners.Add(action);
    }

    public void Clear()
    {
        for (int i = 0; i < listeners.Count; ++i)
        {
            GetComponent<Button>().onClick.RemoveListener(listeners[i]);
        }

        listeners.Clear();
    }
}

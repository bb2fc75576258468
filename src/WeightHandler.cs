/*
 * Tracks the player's carrying state from weight updates published by the EventManager: weight up
 * to Config.maxWeight is None, up to Config.overloadWeight is Overload, and anything beyond is
 * Stuck. Init must run first, because it stores the player and energy handler and subscribes to
 * the event. Each transition adjusts the energy growth speed and the controller's Stuck state,
 * then notifies the player's OnChangeState.
 */
using System;
using UnityEngine;

[Serializable]
public class WeightHandler
{
    public enum STATE { None, Overload, Stuck }
    public delegate void ChangeState(STATE newState);

    [HideInInspector]
    [SerializeField] private STATE state = STATE.None;

    public STATE State { get { return state; } }

    private Player m_player;
    private EnergyHandler m_energyHandler;

    public void Init(Player player, EnergyHandler energyHandler) {
        m_player = player;
        m_energyHandler = energyHandler;
        EventManager.Instance.OnUpdatePlayerItemsWeight += Update;
    }

    private void Update(float weight) {
        // Each bound is inclusive: a weight equal to maxWeight counts as None, and one equal to
        // overloadWeight counts as Overload.
        if (weight <= Config.maxWeight)
        {
            // SetState runs only on an actual change, so each energy adjustment is applied once
            // per transition.
            if(state != STATE.None) {
                SetState(STATE.None);
            }
        }
        else if (weight > Config.maxWeight && weight <= Config.overloadWeight)
        {
            if (state != STATE.Overload)
            {
                SetState(STATE.Overload);
            }
        }
        else
        {
            if(state != STATE.Stuck) {
                SetState(STATE.Stuck);
            }
        }
    }

    /// <summary>
    /// Growth speed drops by overloadEnergyDelta on leaving None and is restored on returning, so
    /// at most one delta is in effect. The controller's Stuck state is set with true on entering
    /// Stuck and without it on leaving Stuck.
    /// </summary>
    private void SetState(STATE newState) {
        switch(newState) {
            case STATE.None:
                if(state == STATE.Stuck) {
                    m_player.FPController.SetState("Stuck");
                }
                m_energyHandler.GrowthSpeed += Config.overloadEnergyDelta;
                break;
            case STATE.Overload:
                if (state == STATE.Stuck)
                {
                    m_player.FPController.SetState("Stuck");
                }
                else if (state == STATE.None) { 
                    m_energyHandler.GrowthSpeed -= Config.overloadEnergyDelta;
                }
                break;
            case STATE.Stuck:
                m_player.FPController.SetState("Stuck", true);
                if (state == STATE.None) {
                    m_energyHandler.GrowthSpeed -= Config.overloadEnergyDelta;
                }
                break;
        }
        // Updated only after the switch, because the cases compare against the previous state.
        state = newState;
        if(m_player.OnChangeState != null) {
            m_player.OnChangeState(state);
        }
    }
}

// Stand-in for the first-person controller kit: the base of its components, holding their named states (kit not available here).
using System.Collections.Generic;
using UnityEngine;

public abstract class FPComponent : MonoBehaviour
{
    private readonly HashSet<string> m_States = new HashSet<string>();

    public void SetState(string state, bool enabled = false, bool recursive = false, bool includeDisabled = false)
    {
        if (enabled)
        {
            m_States.Add(state);
        }
        else
        {
            m_States.Remove(state);
        }
        if (recursive)
        {
            foreach (FPComponent component in GetComponentsInChildren<FPComponent>(includeDisabled))
            {
                if (component != this)
                {
                    component.SetState(state, enabled);
                }
            }
        }
    }

    public bool StateEnabled(string state)
    {
        return m_States.Contains(state);
    }

    public void ResetState()
    {
        m_States.Clear();
    }
}

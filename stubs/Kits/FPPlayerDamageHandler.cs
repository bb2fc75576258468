// Stand-in for the first-person controller kit's FPPlayerDamageHandler (kit not available here).
using System;
using UnityEngine;
using UnityEngine.Events;

public class FPPlayerDamageHandler : PlayerDamageHandler
{
    [Serializable]
    public class DamageEvent : UnityEvent<DamageInfo>
    {
    }

    [SerializeField] private float m_MaxHealth = 100f;
    [SerializeField] private DamageEvent m_OnDamage = new DamageEvent();

    private FPPlayerEventHandler m_Player;

    public DamageEvent OnDamage
    {
        get { return m_OnDamage; }
    }

    internal float HpPercent
    {
        get { return CurrentHealth / m_MaxHealth * 100f; }
    }

    private void Awake()
    {
        m_Player = GetComponent<FPPlayerEventHandler>();
        CurrentHealth = m_MaxHealth;
    }

    public override void Damage(DamageInfo info)
    {
        if (m_Player.Dead.Active)
        {
            return;
        }
        SetCurrentHealth(CurrentHealth - info.Damage);
        m_OnDamage.Invoke(info);
        m_Player.HUDFlashDamage?.Invoke(info);
    }

    public void Damage(float damage)
    {
        Damage(new DamageInfo(damage, null, DamageInfo.DamageType.Unknown));
    }

    public void Heal(float amount)
    {
        if (!m_Player.Dead.Active)
        {
            SetCurrentHealth(Math.Min(CurrentHealth + amount, m_MaxHealth));
        }
    }

    public void SetCurrentHealth(float health)
    {
        CurrentHealth = health;
        m_Player.HUDUpdateHpPercent?.Invoke(HpPercent);
        if (CurrentHealth <= 0)
        {
            m_Player.Dead.TryStart();
        }
    }

    public void NewSpawn()
    {
        m_Player.Dead.Stop();
        SetCurrentHealth(m_MaxHealth);
    }
}

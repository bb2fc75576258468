/*
 * Serializable stamina model owned by a player: running drains it in proportion to carried weight,
 * not running refills it, and reaching zero stops the run and plays a panting sound. Init must run
 * before ReduceEnergy or ResetEnergy, both of which read the player.
 */
using UnityEngine;

[System.Serializable]
public class EnergyHandler
{
    private Player m_player;
    private AudioSource audioSource;

    [Range(0, 100)] [SerializeField] private float energy = 100.0f;
    [SerializeField] private float reduceEnergySpeed = 1.0f;
    [SerializeField] private float growthEnergySpeed = 1.0f;

    public float ReduceEnergySpeed { get { return reduceEnergySpeed; } set { reduceEnergySpeed = value; } }
    public float Energy { get { return energy; } set { energy = value; } }

    public float GrowthSpeed { get { return growthEnergySpeed; } set { growthEnergySpeed = value; } }

    public void Init(Player player)
    {
        m_player = player;
    }

    public void ReduceEnergy(float speed)
    {
        if (m_player.FPPlayer.Run.Active && speed > 0)
        {
            // Drain per second is reduceEnergySpeed times a tenth of the weight, with weight below
            // 1 treated as 1: at weight 30 and speed 1 that is 3 per second.
            energy -= reduceEnergySpeed * (Mathf.Clamp(Inventory.Instance.Weight, 1, Inventory.Instance.Weight) * 0.1f) * Time.deltaTime;
        }
        else
        {
            if (energy < 100)
            {
                energy += growthEnergySpeed * Time.deltaTime;
            }
        }

        // Only the reported value is clamped to 0..100; the stored energy can drop below zero or
        // end a frame a little above 100.
        if (energy < 100.0f)
        {
            float clampedEnergy = Mathf.Clamp(energy, 0, 100);
            if (m_player.OnUpdateEnergy != null)
            {
                m_player.OnUpdateEnergy(clampedEnergy);
            }
            if (clampedEnergy == 0 && m_player.FPPlayer.Run.Active)
            {
                m_player.FPPlayer.Run.Stop(0.0f);
                if (audioSource != null && audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
                if (!AudioManager.Instance.isPlaying("pant"))
                {
                    AudioManager.Instance.PlaySound(m_player.transform, "pant", out audioSource);
                }
            }
        }
    }

    public void ResetEnergy()
    {
        energy = 100.0f;
        m_player.OnUpdateEnergy(100.0f);
    }

}

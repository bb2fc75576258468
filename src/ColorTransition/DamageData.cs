/*
 * Serializable holder of a damage amount paired with a delay.
 */
namespace ColorTransition
{
    [System.Serializable]
    public class DamageData
    {
        public float damage;
        public float delay;
    }
}

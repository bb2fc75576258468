/*
 * Heals the player continuously at amountPerSecond while this special-item component is active.
 * When the holder wears the item, Init replaces the serialized rate with the value of the item's
 * feature named "heal", if that feature exists. The player damage handler is found by a scene
 * search on first use and then cached.
 */
using UnityEngine;

public class HealPlayerFeature : MonoBehaviour, IInitializableSpecialItem
{
    [SerializeField]
    private float amountPerSecond = 1f;

    private FPPlayerDamageHandler playerDamageHandler;

    public float AmountPerSecond => amountPerSecond;

    private FPPlayerDamageHandler PlayerDamageHandler
    {
        get
        {
            if(playerDamageHandler == null)
            {
                playerDamageHandler = FindObjectOfType<FPPlayerDamageHandler>();
            }
            return playerDamageHandler;
        }
    }

    private void Update()
    {
        // Scaling by deltaTime makes the rate per second: at 1 per second and 50 fps, each frame
        // heals 0.02.
        PlayerDamageHandler.Heal(amountPerSecond * Time.deltaTime);
    }

    public void Init(SpecialItemHolder holder)
    {
        var item = holder.ItemTemplate.Item as SpecialItem;
        if(item != null)
        {
            var featureObject = item.Infos.features.Find(x => x.featureName == "heal");
            if(featureObject != null)
            {
                amountPerSecond = featureObject.featureValue;
            }
        }
    }
}

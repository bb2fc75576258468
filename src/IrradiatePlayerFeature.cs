/*
 * Adds radiation to the player every frame, at amountPerSecond per second, while this special-item
 * component is active. Init is called by the holder when the item is worn. It takes the rate from
 * the item's feature named "radiation"; otherwise the serialized value stays. The radiation
 * handler is found by a scene search once and then cached.
 */
using UnityEngine;

public class IrradiatePlayerFeature : MonoBehaviour, IInitializableSpecialItem
{
    [SerializeField]
    private float amountPerSecond = 1f;

    private RadiationHandler radiationHandler;

    public float AmountPerSecond => amountPerSecond;

    private RadiationHandler RadiationHandler
    {
        get
        {
            if(radiationHandler == null)
            {
                radiationHandler = FindObjectOfType<RadiationHandler>();
            }
            return radiationHandler;
        }
    }

    private void Update()
    {
        RadiationHandler.Irradiate(amountPerSecond * Time.deltaTime);
    }

    /// <summary>
    /// If the template is not a SpecialItem, or the item has no "radiation" feature, the rate is
    /// left unchanged.
    /// </summary>
    public void Init(SpecialItemHolder holder)
    {
        var item = holder.ItemTemplate.Item as SpecialItem;
        if(item != null)
        {
            var featureObject = item.Infos.features.Find(x => x.featureName == "radiation");
            if(featureObject != null)
            {
                amountPerSecond = featureObject.featureValue;
            }
        }
    }
}

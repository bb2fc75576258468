/*
 * Makes this object's Light copy a referenced flashlight. Each frame it copies the flashlight's
 * on/off state and scales its own starting intensity by the same ratio the flashlight's intensity
 * has moved from its own starting value.
 */
using UnityEngine;

namespace Flashlight
{
    public class FlashlightMimic : MonoBehaviour
    {

        [SerializeField]
        private UnityEngine.Light flashLight;

        private float initialFlashlightIntensity;
        private float initialIntensity;
        private Light light;

        void Start()
        {
            // Without a flashlight the light field stays null, so Update does nothing for this
            // component.
            if (flashLight == null) return;

            light = GetComponent<Light>();
            light.enabled = false;
            initialIntensity = light.intensity;
            initialFlashlightIntensity = flashLight.intensity;
        }

        void Update()
        {
            if (light == null)
                return;

            // Example: own start 2, flashlight start 4 and now 2 gives 2 * (2 / 4) = 1.
            light.intensity = initialIntensity * (flashLight.intensity / initialFlashlightIntensity);
            light.enabled = flashLight.enabled;
        }
    }
}

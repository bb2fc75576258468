/*
 * Gives UI events instance methods that set the two static quality settings in QualityManager,
 * which stores and applies them.
 */
using UnityEngine;

namespace QualityManagment
{
    public class GraphicsSwitcher : MonoBehaviour
    {
        public void SwitchGraphicsLevel(int variant)
        {
            QualityManager.GraphicsLevel = variant;
        }

        public void SwitchQuality(int quality)
        {
            QualityManager.GraphicsQuality = quality;
        }
    }
}

// Stand-in for the sensors kit's Sensors.DamageSensor (kit not available here).
using UnityEngine;

namespace Sensors
{
    public class DamageSensor : MonoBehaviour
    {
        public void HandleDamage(DamageSensorDataProvider provider)
        {
        }
    }
}

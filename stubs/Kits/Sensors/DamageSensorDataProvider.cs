// Stand-in for the sensors kit's Sensors.DamageSensorDataProvider (kit not available here).
using UnityEngine;

namespace Sensors
{
    public class DamageSensorDataProvider : MonoBehaviour
    {
        public bool IsDetecting(DamageSensor sensor)
        {
            return true;
        }
    }
}

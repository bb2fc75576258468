/*
 * During Awake, tells five serialized events whether the device's shader level reaches each model:
 * 2.x, 3.0, 4.0, 4.1 and 5.0. Each event receives true when SystemInfo.graphicsShaderLevel is at
 * or above its threshold. For example, a level of 45 sends true to 2.x, 3.0, 4.0 and 4.1, and
 * false to 5.0.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Utility
{
    /// <summary>
    /// A non-generic serializable subclass, so that each bool event can be stored and wired up in
    /// the Inspector.
    /// </summary>
    [System.Serializable]
    public class ShaderModelEvent : UnityEvent<bool>
    {
    }

    public class ShaderModelChecker : MonoBehaviour
    {
        [SerializeField]
        private ShaderModelEvent shaderModel50;
        [SerializeField]
        private ShaderModelEvent shaderModel41;
        [SerializeField]
        private ShaderModelEvent shaderModel40;
        [SerializeField]
        private ShaderModelEvent shaderModel30;
        [SerializeField]
        private ShaderModelEvent shaderModel2X;

        private void Awake()
        {
            var shaderLevel = SystemInfo.graphicsShaderLevel;
            shaderModel2X.Invoke(shaderLevel >= 20);
            shaderModel30.Invoke(shaderLevel >= 30);
            shaderModel40.Invoke(shaderLevel >= 40);
            shaderModel41.Invoke(shaderLevel >= 41);
            shaderModel50.Invoke(shaderLevel >= 50);
        }
    }
}

/*
 * Stores two player settings in PlayerPrefs: a game-defined graphics level that drives
 * QualityChangeHandler components, and Unity's own quality level index. Both static properties
 * read straight from PlayerPrefs each time. OnEnable reapplies the stored quality level, also in
 * edit mode.
 */
using UnityEngine;

namespace QualityManagment
{
    [ExecuteInEditMode]
    public class QualityManager : MonoBehaviour
    {
        static readonly string graphicsQualityPrefName = "EG_UnityQualityGraphicsLevel";
        static readonly string graphicsLevelPrefName = "EG_GraphicsQualityLevel";

        void OnEnable()
        {
            UnityEngine.QualitySettings.SetQualityLevel(GraphicsQuality, false);
        }

        public static int GraphicsLevel
        {
            get
            {
                // Defaults to 2 until a level has been stored.
                return PlayerPrefs.GetInt(graphicsLevelPrefName, 2);
            }
            set
            {
                if (value == GraphicsLevel)
                {
                    return;
                }

                PlayerPrefs.SetInt(graphicsLevelPrefName, value);

                // Only active handlers are found; inactive ones pick up the stored level in their
                // own OnEnable.
                var handlers = FindObjectsOfType<QualityChangeHandler>();
                for (int i = 0; i < handlers.Length; ++i)
                {
                    handlers[i].ChangeQuality(value);
                }
            }
        }

        public static int GraphicsQuality
        {
            get
            {
                // With nothing stored, reports Unity's current quality level.
                return PlayerPrefs.GetInt(graphicsQualityPrefName, UnityEngine.QualitySettings.GetQualityLevel());
            }
            set
            {
                if (value < 0 || value >= UnityEngine.QualitySettings.names.Length)
                {
                    Debug.LogError("Wrong quality index " + value);
                    return;
                }

                // Passing false leaves out settings Unity marks as expensive to switch, such as
                // anti-aliasing.
                UnityEngine.QualitySettings.SetQualityLevel(value, false);
                PlayerPrefs.SetInt(graphicsQualityPrefName, value);
            }
        }
    }
}

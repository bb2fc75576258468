/*
 * Lets the scene react to the chosen graphics level, with each list entry holding an
 * inspector-configured event that is told false or true. ChangeQuality turns every entry off and
 * then turns on the entry at the level index. OnEnable applies the stored level, also in edit
 * mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QualityManagment
{
    [Serializable]
    public class QualityLevelEvent : UnityEngine.Events.UnityEvent<bool>
    {
    }

    [Serializable]
    public class QualityLevelChangeHandler
    {
        [SerializeField]
        private QualityLevelEvent onChanged;

        public QualityLevelEvent OnChanged
        {
            get
            {
                return onChanged;
            }
        }
    }

    [ExecuteInEditMode]
    public class QualityChangeHandler : MonoBehaviour
    {
        [SerializeField]
        private List<QualityLevelChangeHandler> onQualityChanged = new List<QualityLevelChangeHandler>();

        public void ChangeQuality(int level)
        {
            // Without entries there is no valid index to clamp to.
            if (onQualityChanged.Count == 0)
            {
                return;
            }

            for (int i = 0; i < onQualityChanged.Count; ++i)
            {
                if (onQualityChanged[i] == null)
                {
                    continue;
                }

                // Every entry gets false first, so the selected entry's true comes last and wins
                // where entries drive the same objects.
                onQualityChanged[i].OnChanged.Invoke(false);
            }

            // An out-of-range level picks the nearest entry: with three entries, level 5 selects
            // entry 2 and -1 selects entry 0.
            level = Mathf.Clamp(level, 0, onQualityChanged.Count - 1);
            var variant = onQualityChanged[level];
            if (variant != null)
            {
                variant.OnChanged.Invoke(true);
            }
        }

        void OnEnable()
        {
            ChangeQuality(QualityManager.GraphicsLevel);
        }
    }
}

/*
 * Fills a list with one entry per active or completed quest, chosen by type, taken from the
 * scene's PlayerQuestsHolder. It then sizes its own height to fit. Each entry's QuestPalmtopItem
 * is given its quest, so clicking the entry can show the details.
 */
using UnityEngine;
using UnityEngine.UI;
using QuestSystem;

public class QuestLogPanel : MonoBehaviour
{
    public enum QuestLogType
    { 
        Active = 0,
        Completed = 1
    }

    [SerializeField]
    private GameObject questItemPrefab;
    [SerializeField]
    private QuestLogType type;

    public void Start()
    {
        var holder = FindObjectOfType<PlayerQuestsHolder>();

        float currentSize = 0f;

        var selfRect = transform as RectTransform;
        // Starts from zero height before the entries are added.
        selfRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);

        var layout = GetComponent<VerticalLayoutGroup>();

        int len = type == QuestLogType.Active 
            ? holder.ActiveQuestsCount 
            : holder.CompletedQuestsCount;
        for (var i = 0; i < len; ++i)
        {
            QuestStateMachine quest = type == QuestLogType.Active
                ? holder.GetActiveQuest(i).Key
                : holder.GetCompletedQuest(i);
            
            var entry = Instantiate(questItemPrefab, transform.position, transform.rotation, transform);
            currentSize += entry.GetComponent<LayoutElement>().preferredHeight + layout.spacing;

            var button = entry.GetComponent<QuestPalmtopItem>();
            button.Init(quest);
        }

        // Spacing lies only between entries, so three entries of height 40 with spacing 10 give 3
        // × 50 − 10 = 140. With no entries the result is negative and is reset to 0.
        currentSize -= layout.spacing;
        if (currentSize < 0)
        {
            currentSize = 0;
        }

        selfRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentSize);
    }
}

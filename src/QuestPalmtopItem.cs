/*
 * Label for one quest in the log; clicking it shows that quest's name and description in the
 * scene's QuestDescriptionPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using QuestSystem;

public class QuestPalmtopItem : MonoBehaviour
{
    [SerializeField]
    private Text questName;

    public void Init(QuestStateMachine quest)
    {
        questName.text = (string)quest.QuestName;

        // Copied now, so a click shows the values the quest had when Init ran.
        var name = (string)quest.QuestName;
        var description = (string)quest.QuestDescription;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            FindObjectOfType<QuestDescriptionPanel>().Show(name, description);
        });
    }
}

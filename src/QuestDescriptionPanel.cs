/*
 * Shows or hides a quest's name and description by toggling the panel's CanvasGroup. The
 * CanvasGroup also blocks or passes input, so the object stays active while hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuestDescriptionPanel : MonoBehaviour
{
    [SerializeField]
    private Text questName;
    [SerializeField]
    private Text questDescription;

    public void Show(string inName, string inDescription)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = 1;
        group.blocksRaycasts = true;
        group.interactable = true;
        questName.text = inName;
        questDescription.text = inDescription;
    }

    public void Hide()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        group.blocksRaycasts = false;
        group.interactable = false;
    }
}

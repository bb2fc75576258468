/*
 * Hooks its Button's click to spawning a palmtop prefab at the world origin; each click creates
 * another instance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PaltopButton : MonoBehaviour
{
    [SerializeField]
    private GameObject palmtopPrefab;
    // Use this for initialization
    void Start()
    {
        var self = GetComponent<Button>();
        if (self == null)
        {
            Debug.LogError("No button is assigned to object with PalmtopButton");
            return;
        }

        self.onClick.AddListener(ShowPalmtop);
    }

    private void ShowPalmtop()
    {
        if (palmtopPrefab == null)
        {
            Debug.LogError("Palmtop prefab is null. Please assign it");
            return;
        }

        // No parent is given, so the instance is created at the scene root.
        Instantiate(palmtopPrefab, Vector3.zero, Quaternion.identity);
    }
}

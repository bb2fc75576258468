using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The workbench's part of the bag: crafts from what lies in the bag and shows what came out.
/// </summary>
public class CraftPanel : MonoBehaviour
{
    [SerializeField]
    private CellHolder holder;
    [SerializeField]
    private Button craft, assemble;
    [SerializeField]
    private Text result;
    [SerializeField]
    private LocalizedStringBundle warningString = new LocalizedStringBundle();
    [SerializeField]
    private LocalizedStringBundle createdString = new LocalizedStringBundle();

    private void Awake()
    {
        craft.onClick.AddListener(() => TryCreate(Recipe.RecipeType.Single));
        assemble.onClick.AddListener(() => TryCreate(Recipe.RecipeType.Assembly));
        Workbench.OnWorkbanchOpened.AddListener(Open);
        Workbench.OnWorkbanchClosed.AddListener(Close);
        Close();
    }

    private void OnDestroy()
    {
        Workbench.OnWorkbanchOpened.RemoveListener(Open);
        Workbench.OnWorkbanchClosed.RemoveListener(Close);
    }

    private void Open()
    {
        result.text = string.Empty;
        SetVisible(true);
    }

    private void Close()
    {
        SetVisible(false);
    }

    private void SetVisible(bool visible)
    {
        CanvasGroup view = GetComponent<CanvasGroup>();
        view.alpha = visible ? 1 : 0;
        view.interactable = view.blocksRaycasts = visible;
    }

    private void TryCreate(Recipe.RecipeType type)
    {
        ((Workbench)EventManager.Instance.GetBox()).TryCreate(holder, type);
    }

    public void ShowWarning()
    {
        result.text = warningString;
    }

    /// <summary>
    /// One result is drawn by the results' probabilities (the workbench takes it for a single
    /// recipe or trash, all of them for an assembly); count is the trash's count, or -1.
    /// </summary>
    public void Show(Recipe recipe, int count, Func<int, bool, List<Recipe.ResutingCraftInfo>> callback)
    {
        List<Recipe.ResutingCraftInfo> items = callback(Draw(recipe.ResultingItems), true);
        int made = 0;
        foreach (Recipe.ResutingCraftInfo info in items)
            made += count < 0 ? info.Count : count;
        result.text = string.Format(createdString, recipe.RecipeName, made);
    }

    private static int Draw(List<Recipe.ResutingCraftInfo> results)
    {
        float total = 0;
        foreach (Recipe.ResutingCraftInfo info in results)
            total += info.Probability;
        float roll = UnityEngine.Random.value * total;
        for (int i = 0; i < results.Count - 1; i++)
        {
            roll -= results[i].Probability;
            if (roll < 0)
                return i;
        }
        return results.Count - 1;
    }
}

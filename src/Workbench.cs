using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A box that also crafts. The static events tell every listener when any workbench opens or
/// closes. TryCreate matches the holder's contents against the recipe groups in order, and falls
/// back to a random failure recipe treated as trash. It then consumes the inputs and lets
/// CraftPanel decide which results to create.
/// </summary>
public class Workbench : Box
{
    [SerializeField]
    private static UnityEvent onWorkbanchOpened = new UnityEvent();
    public static UnityEvent OnWorkbanchOpened
    {
        get
        {
            return onWorkbanchOpened;
        }
    }

    [SerializeField]
    private static UnityEvent onWorkbanchClosed = new UnityEvent();
    public static UnityEvent OnWorkbanchClosed
    {
        get
        {
            return onWorkbanchClosed;
        }
    }


    public override void Close()
    {
        base.Close();
        onWorkbanchClosed.Invoke();
    }

    public override void OnUse(Player player)
    {
        base.OnUse(player);
        onWorkbanchOpened.Invoke();
    }

    public virtual void TryCreate(CellHolder holder, Recipe.RecipeType type)
    {
        Recipe recipe = null;
        for (int i = 0; i < recipeGroups.Count; i++)
        {
            RecipeGroup group = recipeGroups[i];
            if (group == null)
                continue;

            // The first group to return a recipe wins, so group order sets priority.
            recipe = group.GetRecipeFor(holder.icons, type);
            if (recipe != null)
            {
                break;
            }
        }

        bool isTrash = false;
        if (recipe == null)
        {
            if (failureGroups.Count == 0)
                return;
            
            // If no recipe matches, a random failure group supplies a recipe and the result is
            // marked as trash. With no failure groups, nothing happens.
            int index = UnityEngine.Random.Range(0, failureGroups.Count);
            recipe = failureGroups[index].GetRandomRecipe();
            isTrash = true;
        }

        if (recipe == null)
        {
            Debug.LogError("Recipe not found");
            return;
        }

        int itemsCount = 0;
        foreach (IconItem icon in holder.icons)
        {
            StackableItem item = icon.Item as StackableItem;
            // A stack counts as its Count and any other item counts as 1. For example, a stack of
            // 5 plus one tool gives 6.
            itemsCount += item != null ? item.Count : 1;
        }

        CraftPanel panel = FindObjectOfType<CraftPanel>();

        if (itemsCount == 0)
        {
            if (panel)
                panel.ShowWarning();
            return;
        }

        // Without a CraftPanel in the scene, the inputs are left untouched and no result is made.
        if (panel)
        {
            // The inputs are destroyed before the panel is shown, so they are consumed whatever
            // the player picks.
            holder.DestroyItems();
            List<BaseItem> allItems = SQLite.Instance.GetAllItems();
            // For trash, the panel is told the item total; otherwise it gets -1. The callback
            // returns the result list so the panel can show it, and it only creates items when
            // create is true.
            panel.Show(recipe, isTrash ? itemsCount : -1, (index, create) =>
            {
                List<Recipe.ResutingCraftInfo> items = new List<Recipe.ResutingCraftInfo>();
                if (type == Recipe.RecipeType.Single || isTrash)
                {
                    items.Add(recipe.ResultingItems[index]);
                }
                else
                {
                    items.AddRange(recipe.ResultingItems);
                }

                if (create)
                {
                    foreach (Recipe.ResutingCraftInfo info in items)
                    {
                        // Each result is found in the item catalogue by matching PickUpPath to the
                        // recipe's prefab name.
                        BaseItem catalogueItem = allItems.Find(x => x.PickUpPath == info.PrefabName);
                        IconItem icon = holder.CreateItem(catalogueItem, true);
                        if (icon.Item is StackableItem)
                        {
                            icon.Item.Count = isTrash ? itemsCount : info.Count;
                        }
                        else
                        {
                            // The first instance already came from CreateItem, so count - 1 extra
                            // copies are added. A count of 3 runs for i = 2 and 1, giving 3 items
                            // in total.
                            for (int i = (isTrash ? itemsCount : info.Count) - 1; i > 0; i--)
                            {
                                holder.CreateItem(catalogueItem.Copy(), true);
                            }
                        }
                    }
                }

                return items;
            });
        }
    }

    [SerializeField]
    private List<RecipeGroup> recipeGroups;

    [SerializeField]
    private List<RecipeGroup> failureGroups;
}

using System.Collections.Generic;
using UnityEngine;

public class RecipeGroup : ScriptableObject
{
    [SerializeField]
    private List<Recipe> recipes = new List<Recipe>();

    /// <summary>
    /// The recipe of the type whose ingredients are exactly the icons: each ingredient (known by
    /// its image) in its count, nothing else.
    /// </summary>
    public Recipe GetRecipeFor(List<IconItem> icons, Recipe.RecipeType type)
    {
        return recipes.Find(x => x.Type == type && Fits(x, icons));
    }

    private static bool Fits(Recipe recipe, List<IconItem> icons)
    {
        if (icons.Exists(x => !recipe.Ingredients.Exists(y => y.Image == x.Image.sprite)))
            return false;
        foreach (Recipe.CraftItemInfo ingredient in recipe.Ingredients)
        {
            int count = 0;
            foreach (IconItem icon in icons)
            {
                if (icon.Image.sprite == ingredient.Image)
                    count += icon.Item is StackableItem ? icon.Item.Count : 1;
            }
            if (count != ingredient.Count)
                return false;
        }
        return true;
    }

    public Recipe GetRandomRecipe()
    {
        return recipes.Count > 0 ? recipes[UnityEngine.Random.Range(0, recipes.Count)] : null;
    }
}

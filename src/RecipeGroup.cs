using System;
using System.Collections.Generic;
using UnityEngine;

public class RecipeGroup : ScriptableObject
{
    [SerializeField]
    private List<Recipe> recipes = new List<Recipe>();

    public Recipe GetRecipeFor(List<IconItem> icons, Recipe.RecipeType type)
    {
        throw new NotImplementedException();
    }

    public Recipe GetRandomRecipe()
    {
        return recipes.Count > 0 ? recipes[UnityEngine.Random.Range(0, recipes.Count)] : null;
    }
}

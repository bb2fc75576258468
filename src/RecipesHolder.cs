/*
 * Exposes a serialized recipe list by count and index; a bad index throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipesHolder : MonoBehaviour
{
    [SerializeField]
    private List<Recipe> recipes = new List<Recipe>();

    public int RecipesCount
    {
        get { return recipes.Count; }
    }

    public Recipe GetRecipe(int index)
    {
        return recipes[index];
    }
}

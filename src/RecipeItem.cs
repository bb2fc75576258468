/*
 * Builds the view of one recipe: its name, a row of icons for the ingredients and another row for
 * the results. Each icon is a copy of one prefab set up by RecipeItemIcon.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeItem : MonoBehaviour
{
    [SerializeField]
    private Text recipeItemText;
    [SerializeField]
    private RectTransform recipeIngredientsPanel;
    [SerializeField]
    private RectTransform recipeResultsPanel;

    [SerializeField]
    private GameObject iconPrefab;

    public void Init(Recipe recipe)
    {
        recipeItemText.text = recipe.RecipeName;
        for (int i = 0; i < recipe.Ingredients.Count; ++i)
        {
            var iconObject = Instantiate(iconPrefab, transform.position, transform.rotation);
            var iconComponent = iconObject.GetComponent<RecipeItemIcon>();
            // The flag marks Assembly recipes, but ingredients are never result entries, so they
            // show no probability.
            iconComponent.Init(recipe.Ingredients[i], recipe.Type == Recipe.RecipeType.Assembly, null);
            var scale = iconComponent.transform.localScale;
            // SetParent keeps world scale by default and would rescale the icon, so the prefab's
            // local scale is saved and put back.
            iconComponent.transform.SetParent(recipeIngredientsPanel);
            iconComponent.transform.localScale = scale;
        }

        var ingredientsLayout = recipeIngredientsPanel.GetComponent<LayoutGroup>();
        // Asks the layout group to place the new icons horizontally right away.
        ingredientsLayout.SetLayoutHorizontal();

        for (int i = 0; i < recipe.ResultingItems.Count; ++i)
        {
            var iconObject = Instantiate(iconPrefab, transform.position, transform.rotation);
            var iconComponent = iconObject.GetComponent<RecipeItemIcon>();
            // Each result also gets the result before it, and the first result gets null.
            iconComponent.Init(recipe.ResultingItems[i], recipe.Type == Recipe.RecipeType.Assembly, i > 0 ? recipe.ResultingItems[i - 1] : null);
            var scale = iconComponent.transform.localScale;
            iconComponent.transform.SetParent(recipeResultsPanel);
            iconComponent.transform.localScale = scale;
        }

        var resultsLayout = recipeResultsPanel.GetComponent<LayoutGroup>();
        resultsLayout.SetLayoutHorizontal();
    }
}

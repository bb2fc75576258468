/*
 * Rebuilds the recipe list each time it is enabled, one RecipeItem per recipe from the scene's
 * RecipesHolder. It destroys the entries when disabled, so the next enable starts empty.
 */
using UnityEngine;

public class RecipesPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject recipeItemPrefab;

    [SerializeField]
    private float recipeHeight = 120;

    void OnEnable()
    {
        var holder = FindObjectOfType<RecipesHolder>();

        var selfRect = transform as RectTransform;
        selfRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);

        float currentSize = 0f;
        for (int i = 0; i < holder.RecipesCount; ++i)
        {
            var recipe = holder.GetRecipe(i);

            var recipeObject = Instantiate(recipeItemPrefab, transform.position, transform.rotation);
            var recipeItem = recipeObject.GetComponent<RecipeItem>();
            recipeItem.Init(recipe);
            var scale = recipeItem.transform.localScale;
            recipeItem.transform.SetParent(transform);
            recipeItem.transform.localScale = scale;

            // Each recipe adds a fixed height whatever its content, so four recipes give 480 with
            // the default 120.
            currentSize += recipeHeight;
        }

        selfRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentSize);
    }

    void OnDisable()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and every child is reached.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}

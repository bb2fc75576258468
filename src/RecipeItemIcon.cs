/*
 * Shows one recipe item: its count and sprite and, for a result of an Assembly recipe, a
 * probability badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeItemIcon : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private RectTransform probabilityPanel;
    [SerializeField]
    private Text probabilityText;
    [SerializeField]
    private Text countText;

    private Image Image
    {
        get
        {
            return image;
        }
    }

    public void Init(Recipe.CraftItemInfo info, bool isAssemble, Recipe.CraftItemInfo previousItem)
    {
        countText.text = info.Count.ToString();
        Image.sprite = info.Image;
        if (info is Recipe.ResutingCraftInfo && isAssemble)
        {
            var resutingInfo = info as Recipe.ResutingCraftInfo;
            probabilityPanel.gameObject.SetActive(true);

            // Probability is a fraction, so 0.257 shows as 26%.
            int percent = (int)Mathf.Round(resutingInfo.Probability * 100f);
            probabilityText.text = percent + "%";
        }
        else
        {
            // Hidden explicitly, so an icon prefab whose badge starts active still shows none
            // here.
            probabilityPanel.gameObject.SetActive(false);
        }
    }
}

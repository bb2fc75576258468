using System;
using System.Collections.Generic;
using UnityEngine;

public class CraftPanel : MonoBehaviour
{
    public void ShowWarning()
    {
        throw new NotImplementedException();
    }

    public void Show(Recipe recipe, int count, Func<int, bool, List<Recipe.ResutingCraftInfo>> callback)
    {
        throw new NotImplementedException();
    }
}

/*
 * Serializable crafting recipe: a name, a Single or Assembly type, ingredient entries of count and
 * sprite, and result entries that also carry a probability and a prefab name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Recipe
{
    public enum RecipeType
    {
        Single,
        Assembly
    }

    [Serializable]
    public class CraftItemInfo
    {
        public int Count;
        public Sprite Image;
    }

    [Serializable]
    public class ResutingCraftInfo : CraftItemInfo
    {
        public float Probability;
        public string PrefabName;
    }

    public string RecipeName;
    public RecipeType Type;
    public List<CraftItemInfo> Ingredients = new List<CraftItemInfo>();
    public List<ResutingCraftInfo> ResultingItems = new List<ResutingCraftInfo>();
}

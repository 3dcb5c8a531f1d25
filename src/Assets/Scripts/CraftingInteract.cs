/*
 * Serializable crafting data: an item type with a count, and recipes with result, ingredients,
 * required items, level and recipe list.
 */
using UnityEngine;


[System.Serializable]
public class CraftingIngredient
{
	public ItemType type;
	public int count;
}

[System.Serializable]
public class CraftingRecipe
{
	public RecipeList recList;
	public ItemType result;
	public CraftingIngredient[] ingredients;
	public ItemType[] needItems;
	public int LvlNeed;
}

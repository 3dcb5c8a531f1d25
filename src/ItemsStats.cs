/*
 * Serializable record of one item's catalogue settings, edited in the inspector inside
 * ItemsSetup's arrays; type is the key the catalogue is indexed by, so it must be unique.
 */
using UnityEngine;

[System.Serializable]
public class ItemStats  {
	public ItemClass itemClass;
	public ItemType type;

	public itemsGrade Grade;

	public string itemName;

	public ItemUsingType usingType;
	public bool hasMessageAfterLoot;
	public bool oneTimeMessageAfterLoot;
	public string messageAfterLoot;

	public bool hasMessageAfterUse;

	public bool oneTimeMessageAfterUse;

	public string messageAfterUse;

	public ItemType bullettype;

	public GameObject prefab;
	public buildMode buildMode;
	public int countOnStart = 1;
	public Sprite inventoryItemSprite;

	public bool showCount = true;

}

/*
 * Keeps the inspector-filled item arrays and merges them, on first read, into one lookup keyed by
 * ItemType. The rest of the game uses that lookup for names, sprites, prefabs and per-item
 * settings. The instance is found in the scene on first access and cached in a static field.
 * GetType, GetSlot and GetPrefab turn a name string back into an enum value by comparing it with
 * each member's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsSetup: MonoBehaviour {
	
	static ItemsSetup _instance;

	public ItemStats[] weapons;
	public FoodStats[] foods;
	public ClothesStats[] clothes;
	public ItemStats[] others;

	Dictionary<ItemType, ItemStats> _itemsDictionary;

	public static ItemsSetup Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<ItemsSetup> ();
			}
			return _instance;	
		}
	}

	public Dictionary<ItemType, ItemStats> itemsDictionary {
		get {
			// Built once from all four arrays in the order weapons, foods, others, clothes.
			// Dictionary.Add throws on a repeated key, so each ItemType may appear only once
			// across the arrays. Later edits to the arrays are not reflected in the lookup.
			if (_itemsDictionary == null) {
				_itemsDictionary = new Dictionary<ItemType, ItemStats> ();
				foreach (ItemStats item in this.weapons) {
					_itemsDictionary.Add (item.type, item);
				}

				foreach (FoodStats item in this.foods) {
					
					_itemsDictionary.Add (item.type, item);
				}

				foreach (ItemStats item in this.others) {
					_itemsDictionary.Add (item.type, item);
				}
				foreach (ClothesStats item in this.clothes) {
					
					_itemsDictionary.Add (item.type, item);
				}

			}
			return _itemsDictionary;
		}
	}

	public string GetName(ItemType type){
		return itemsDictionary [type].itemName;
	}

	// для компоновки объектов
	public CraftingRecipe[] recipes;

	public ItemType GetType(string type){
		ItemType[] value = (ItemType[])System.Enum.GetValues(typeof (ItemType));
		ItemType val = ItemType.Fists;
		foreach (ItemType item in value) {
			if (item.ToString () == type) {
				val = item;
				break;
			}
		}
		return val;
	}

	public Slot GetSlot(string type){
		Slot[] value = (Slot[])System.Enum.GetValues(typeof (Slot));
		Slot val = Slot.body;
		foreach (Slot item in value) {
			if (item.ToString () == type) {
				val = item;
				break;
			}
		}
		return val;
	}

	public GameObject GetPrefab(string type){
		ItemType[] value = (ItemType[])System.Enum.GetValues(typeof (ItemType));
		// An unmatched name falls back to Fists, so in that case the catalogue needs a Fists
		// entry.
		ItemType val = ItemType.Fists;
		foreach (ItemType item in value) {
			if (item.ToString()==type) {
				val = item;
				break;
			}
		}
		return itemsDictionary[val].prefab;
	}

	public Sprite GetItemSprite(ItemType type){
		return itemsDictionary [type].inventoryItemSprite;
	}


}

/*
 * Keeps the backpack as one stacked item object per item type, with the count stored on that
 * object. UpdateItemCount sets a stack's count or builds a new one with CreateItem; removing by
 * type takes one unit off a stack, and on the last unit drops the entry, destroys its object,
 * lowers the player's inventory size and removes the type from the hot panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventoryBackpack : InventoryPanel {

	static InventoryBackpack _instance;

	public GameObject itemPrefab;

	public static new InventoryBackpack Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<InventoryBackpack> ();
			}
			return _instance;
		}
	}

	public override bool HaveItem(ItemType type){
		return itemsDictionary.ContainsKey (type);
	}

	public override void AddItem (InventoryItem incomingItem){
	}

	public override void RemoveItem(InventoryItem item){
		if (item.parentInventory == this) {
			RemoveItem (item.type);
		}
	}

	public override void RemoveItem(ItemType type){
		if (itemsDictionary.ContainsKey (type)) {
			InventoryItem item = itemsDictionary [type];
			// A stack of 3 goes to 2; a stack of 1 is removed whole through RemoveItemFull.
			if (item.count > 1) {
				item.count--;
			} else {
				RemoveItemFull (type);
			}
		}
	}

	public void RemoveItemFull(ItemType type){
		if (itemsDictionary.ContainsKey (type)) {
			InventoryItem item = itemsDictionary [type];
			itemsDictionary.Remove (type);
			Destroy (item.gameObject);
			GameController.Instance.playerData.InventorySize--;
			InventoryHotPanel.Instance.RemoveItem (type);
		}
	}

	public void UpdateItemCount(ItemType type, int count){
		if (itemsDictionary.ContainsKey (type)) {
			itemsDictionary [type].count = count;
		} else {
			AddItemButton (CreateItem (itemPrefab, type, count));
		}
	}

	public static InventoryItem CreateItem(GameObject prefab, ItemType type, int count){
		InventoryItem item = Instantiate (prefab).GetComponent<InventoryItem> ();
		ItemStats itemStat = ItemsSetup.Instance.itemsDictionary [type];
		item.type = type;
		item.count = count;
		item.showCount = itemStat.showCount;
		item.gameObject.name = itemStat.itemName + item.gameObject.name;
		// Takes the first Image below the item's own object as the icon, so the prefab needs one
		// on a child.
		Image itemImage = item.GetComponentsInChildren<Image> ().First (img => img.gameObject != item.gameObject);
		itemImage.sprite = itemStat.inventoryItemSprite;
		item.itemStats = itemStat;
		return item;
	}
}

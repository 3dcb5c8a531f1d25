/*
 * Panel of equipped items, found in the scene on first use of Instance: adding an item destroys
 * and clears every item it holds before adding the new one, and removing drops the entry for that
 * type.
 */
using UnityEngine;

public class InventoryEquipped : InventoryPanel {

	static InventoryEquipped _instance;

	public static new InventoryEquipped Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<InventoryEquipped> ();
			}
			return _instance;
		}
	}

	public override bool HaveItem(ItemType type){
		return itemsDictionary.ContainsKey (type);
	}

	public override void AddItem (InventoryItem incomingItem){
		foreach (InventoryItem item in itemsDictionary.Values) {
			Destroy (item.gameObject);
		}
		itemsDictionary.Clear ();
		AddItemButton (incomingItem);
	}

	public override void RemoveItem(InventoryItem item){
		// Items that belong to other panels are ignored.
		if (item.parentInventory == this) {
			RemoveItem (item.type);
		}
	}

	public override void RemoveItem(ItemType type){
		if (itemsDictionary.ContainsKey (type)) {
			InventoryItem invItem = itemsDictionary [type];
			itemsDictionary.Remove (type);
			Destroy (invItem.gameObject);
		}
	}
}

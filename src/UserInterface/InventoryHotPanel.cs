/*
 * A quick-access bar that holds up to maxHotItemsCount buttons, one per item type. It accepts only
 * eat, use or equip items dragged from the backpack. Counts are refreshed from the player's
 * gathered counters, and a button whose counter is zero or less is removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryHotPanel : InventoryPanel {

	static InventoryHotPanel _instance;

	public int maxHotItemsCount = 4;

	public static InventoryHotPanel Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<InventoryHotPanel> ();
			}
			return _instance;
		}
	}

	public override bool HaveItem(ItemType type){
		return itemsDictionary.ContainsKey (type);
	}

	public override void AddItem (InventoryItem incomingItem)
	{
		if ((incomingItem.usingType == ItemUsingType.Eat) ||
		    (incomingItem.usingType == ItemUsingType.Use) ||
		    (incomingItem.usingType == ItemUsingType.Equip)) {
			// An item from anywhere else, a full bar or a type already present is ignored; the
			// drag end then destroys the rejected clone because its parent inventory is unchanged.
			if ((incomingItem.parentInventory is InventoryBackpack) && itemsDictionary.Count < maxHotItemsCount && !itemsDictionary.ContainsKey (incomingItem.type))
			{
				this.AddItemButton (incomingItem);
			}
		}
	}

	public override void RemoveItem(InventoryItem item){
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

	public void UpdateItemCount(ItemType type, int count){
		if (itemsDictionary.ContainsKey (type)) {
			InventoryItem item = itemsDictionary [type];
			if (item != null) {
				if (count > 0) {
					item.count = count;	
				} else {
					item.count = count;
				}
			}
		}
	}

	public void UpdateItemsCount()
	{
		// items is the list InventoryPanel cached on first access, so buttons added later through
		// AddItemButton are not refreshed here.
		foreach (InventoryItem item in this.items) {
			int count = GameController.Instance.playerData.counterGathered [((int)item.type)];
			if (count > 0) {
				item.count = count;	
			} else {
				this.RemoveItem (item);
				Destroy (item.gameObject);
			}
		}
	}
}

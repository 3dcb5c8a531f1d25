/*
 * Shows backpack stacks in a second panel whose new items are marked for the Poot use.
 * GatherAllitem copies every backpack stack except Fists; UpdateItemCount has GameController loot
 * the amount and, if canloot is then set, shows the backpack's count for that type. Removing by
 * type drops the whole entry and its object whatever the count.
 */
using UnityEngine;

public class InventoryBackpackBox : InventoryPanel {

	static InventoryBackpackBox _instance;

	public GameObject itemPrefab;

	public static new InventoryBackpackBox Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<InventoryBackpackBox> ();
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
		RemoveItem (type, true);
	}

	public void RemoveItem(ItemType type, bool a){
		if (itemsDictionary.ContainsKey (type)) {
			InventoryItem item = itemsDictionary [type];
			itemsDictionary.Remove (type);
			Destroy (item.gameObject);
		}
	}

	public void GatherAllitem(){
		foreach (InventoryItem item in InventoryBackpack.Instance.itemsDictionary.Values) {
			if (item.type != ItemType.Fists) {
				ShowItem (item.type, item.count);
			}
		}
	}

	public void UpdateItemCount(ItemType type, int count){
		GameController.Instance.LootTheItem (type, count);
		if (GameController.Instance.canloot) {
			// Shows the backpack's total after looting, not the amount passed in, so the backpack
			// must hold the type by then.
			ShowItem (type, InventoryBackpack.Instance.itemsDictionary [type].count);
		}
	}

	void ShowItem(ItemType type, int count){
		if (itemsDictionary.ContainsKey (type)) {
			itemsDictionary [type].count = count;
		} else {
			InventoryItem item = InventoryBackpack.CreateItem (itemPrefab, type, count);
			AddItemButton (item);
			item.usingType = ItemUsingType.Poot;
		}
	}
}

/*
 * Abstract base for inventory panels: subclasses decide which items to accept and how to remove
 * them. The base keeps a type-to-button lookup and a button list, both built lazily from child
 * InventoryItem components. It forwards a drop of the dragged clone to AddItem. Instance returns
 * the first panel of any subclass found in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;

public abstract class InventoryPanel : MonoBehaviour, IDropHandler {

	public abstract void AddItem(InventoryItem incomingItem);
	public abstract void RemoveItem (InventoryItem item);
	public abstract bool HaveItem (ItemType type);
	public abstract void RemoveItem (ItemType type);

	static InventoryPanel _instance;

	Dictionary<ItemType, InventoryItem> _itemsDictionary;

	public static InventoryPanel Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<InventoryPanel> ();
			}
			return _instance;
		}
	}

	public Dictionary<ItemType, InventoryItem> itemsDictionary{
		get{ 
			if (_itemsDictionary == null) {
				InventoryItem[] items = GetComponentsInChildren<InventoryItem> ();
				_itemsDictionary = new Dictionary<ItemType, InventoryItem> ();
				foreach (InventoryItem item in items) {
					// Add throws on a repeated type, so a panel may start with only one child
					// button per item type.
					_itemsDictionary.Add (item.type, item);
				}
			}
			return _itemsDictionary;
		}
	}

	List<InventoryItem> _items;

	public List<InventoryItem> items{
		get{
			if (_items == null) {
				_items = GetComponentsInChildren<InventoryItem> ().ToList ();
			}
			return _items;
		}
	}

	UnityEngine.UI.GridLayoutGroup _gridLayoutGroup;

	public UnityEngine.UI.GridLayoutGroup gridLayoutGroup
	{
		get {
			if (_gridLayoutGroup == null) {
				_gridLayoutGroup = GetComponent<UnityEngine.UI.GridLayoutGroup> ();
			}
			return _gridLayoutGroup;
		}	

		set { _gridLayoutGroup = value; }
	}

	public virtual void OnDrop (PointerEventData eventData){
		if (InventoryItem.itemBeingDragged != null) {
			AddItem (InventoryItem.itemBeingDragged);
		}
	}

	public virtual void AddItemButton(InventoryItem incomingItem){
		incomingItem.transform.SetParent (this.transform, false); 
		incomingItem.parentInventory = this;
		incomingItem.canvasGroup.blocksRaycasts = true;
		// The indexer replaces any button already stored for the type instead of throwing, and the
		// items list is not updated.
		itemsDictionary [incomingItem.type] = incomingItem;
	}
}

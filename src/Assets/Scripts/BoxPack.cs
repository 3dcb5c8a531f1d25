/*
 * Shows the contents of a loot container as a panel of inventory items, with one entry per item
 * type in the inherited itemsDictionary. CurrentSize counts those entries against MaxSize. OnDrop
 * and AddItem do nothing, so items enter only through UpdateItemCount and leave through the
 * RemoveItem overloads. New entries are built from itemPrefab and given the type's sprite and
 * stats from ItemsSetup. They are registered with AddItemButton, and each item UpdateItemCount
 * touches is marked for loot use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

// будет содержать один предмет определённого типа
public class BoxPack : InventoryPanel
{
	static private BoxPack _instance;
	public int MaxSize;
	public int CurrentSize;
	public bool CanPoot;
	
	public GameObject itemPrefab;

	public LootItem loot;
	
	/// <summary>
	/// Finds the scene's BoxPack on first access and caches it. Nothing is created, so this stays
	/// null when no BoxPack exists.
	/// </summary>
	public static BoxPack Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BoxPack>();
			}

			return _instance;
		}
	}

	public override void OnDrop(PointerEventData eventData)
	{	
	}

	public override void AddItem(InventoryItem incomingItem)
	{
	}

	/// <summary>
	/// Acts only on items whose parentInventory is this panel, and removes one unit through the
	/// type overload.
	/// </summary>
	public override void RemoveItem(InventoryItem item)
	{
		if (item.parentInventory == this)
		{
			RemoveItem(item.type);
		}
	}

	/// <summary>
	/// Takes one unit off a stack, and the last unit deletes the entry, destroys its object and
	/// frees a slot. Example: count 3 becomes 2, while count 1 removes the entry and lowers
	/// CurrentSize by 1.
	/// </summary>
	public override void RemoveItem(ItemType type)
	{
		if (itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			if (item.count >1)
			{
				item.count--;
			}
			else
			{
				itemsDictionary.Remove(type);
				Destroy(item.gameObject);
				CurrentSize--;
			}
		}
	}

	public override bool HaveItem(ItemType type)
	{
		return itemsDictionary.ContainsKey(type);
	}
	/// <summary>
	/// Drops the whole stack whatever its count, and the bool argument is not read.
	/// </summary>
	public void RemoveItem(ItemType type,bool a)
	{
		if (itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			itemsDictionary.Remove(type);
			Destroy(item.gameObject);
			CurrentSize--;
		}
	}

	/// <summary>
	/// Builds a detached item with only its type and sprite set, leaving count, stats, registration
	/// and CurrentSize untouched. The sprite goes to the first child Image not on the root object,
	/// and First throws if there is none.
	/// </summary>
	public InventoryItem InstantiateItem(ItemType type)
	{
		InventoryItem itemInstantiate = Instantiate(itemPrefab).GetComponent<InventoryItem>();
		itemInstantiate.type = type;
		ItemStats itemStat = ItemsSetup.Instance.itemsDictionary[type];

		Image itemImage = itemInstantiate.GetComponentsInChildren<Image>().First(img => img.gameObject != itemInstantiate.gameObject);
		itemImage.sprite = itemStat.inventoryItemSprite;
		return itemInstantiate;
	}

	/// <summary>
	/// Sets absolute counts from parallel arrays, pairing type[i] with count[i], so count must be
	/// at least as long as type. Fists entries are skipped. A known type with count zero or less is
	/// removed and destroyed, and a positive count overwrites the old one. An unknown type gets a
	/// new entry with no MaxSize check.
	/// </summary>
	public void UpdateItemCount(ItemType[] type, int[] count)
	{
		
		InventoryItem item;
		for (int i=0 ; i <type.Length ; i++)
		{
			if(type[i] != ItemType.Fists)
			{
				if (itemsDictionary.ContainsKey(type[i]))
				{
					item = itemsDictionary[type[i]];
					if (count[i] <= 0)
					{
						itemsDictionary.Remove(type[i]);
						Destroy(item.gameObject);
						CurrentSize--;
					}
					item.count = count[i];
				}
				else
				{
					CurrentSize++;
					item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
					item.type = type[i];
					ItemStats itemStat = ItemsSetup.Instance.itemsDictionary[type[i]];
					item.count = count[i];
					item.showCount = itemStat.showCount;
					item.gameObject.name = itemStat.itemName + item.gameObject.name;

					Image itemImage = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
					itemImage.sprite = itemStat.inventoryItemSprite;
					item.itemStats = itemStat;
					AddItemButton(item);
					
				}
				item.usingType = ItemUsingType.Loot;
			}
		}
	}

	/// <summary>
	/// Applies a signed change to one type. Example: a stack of 2 with count -2 reaches 0 and is
	/// removed. A new type is added only while CurrentSize &lt; MaxSize. CanPoot becomes true when
	/// the change is applied and false when the panel is full.
	/// </summary>
	public void UpdateItemCount(ItemType type, int count)
	{
		InventoryItem item = new InventoryItem();
		if (itemsDictionary.ContainsKey(type))
		{
			item = itemsDictionary[type];
			CanPoot = true;
			if (item.count + count <= 0)
			{
				itemsDictionary.Remove(type);
				Destroy(item.gameObject);
				CurrentSize--;
			}
			item.count += count;
		}
		else if (CurrentSize<MaxSize)
		{
			CurrentSize++;
			CanPoot = true;
			item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
			item.type = type;
			ItemStats itemStat = ItemsSetup.Instance.itemsDictionary[type];
			item.count = count;
			item.showCount =itemStat.showCount;
			item.gameObject.name = itemStat.itemName + item.gameObject.name;

			Image itemImage = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
			itemImage.sprite = itemStat.inventoryItemSprite;
			item.itemStats = itemStat;
			AddItemButton(item);
		}
		else
		{
			CanPoot = false;
		}
		
		item.usingType = ItemUsingType.Loot;
	}
}

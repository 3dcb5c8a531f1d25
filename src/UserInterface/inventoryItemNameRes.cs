/*
 * Sets this object's Text once, at Start, from the linked item's type, so later changes to
 * inv.type are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemNameRes : MonoBehaviour {

	public InventoryItem inv;
	Text txt;

	// Use this for initialization
	void Start () {
		txt = GetComponent<Text> ();
		// The labels are fixed English strings and are not taken from the catalogue's itemName.
		switch (inv.type) {
		case ItemType.Fists:
			// Fists shows no label.
			txt.text = string.Empty;
			break;
		case ItemType.PickAxe:
			txt.text = "Pick Axe";
			break;
		case ItemType.Knife:
			txt.text = "Knife";
			break;
		case ItemType.Axe:
			txt.text = "Axe";
			break;
		case ItemType.Club:
			// Some labels differ from the enum name: Club shows Stone Axe, Bottle shows Water, the
			// seed types show the plant name, and BWallWD and BWallWW show Door and Window.
			txt.text = "Stone Axe";
			break;
		case ItemType.Sword:
			txt.text = "Sword";
			break;
		case ItemType.Bow:
			txt.text = "Bow";
			break;
		case ItemType.Arrow:
			txt.text = "Arrow";
			break;
		case ItemType.FishingPole:
			txt.text = "Fishing Pole";
			break;
		case ItemType.FirstAidAdd:
			txt.text = "First AID";
			break;
		case ItemType.Fish:
			txt.text = "Fish";
			break;
		case ItemType.Meat:
			txt.text = "Meat";
			break;
		case ItemType.FriedMeat:
			txt.text = "Fried Meat";
			break;
		case ItemType.HealPotion:
			txt.text = "Heal Potion";
			break;
		case ItemType.Wood:
			txt.text = "Wood";
			break;
		case ItemType.Stone:
			txt.text = "Stone";
			break;
		case ItemType.Iron:
			txt.text = "Iron";
			break;
		case ItemType.Flower:
			txt.text = "Flower";
			break;
		case ItemType.Bottle:
			txt.text = "Water";
			break;
		case ItemType.Campfire:
			txt.text = "Campfire";
			break;
		case ItemType.Flint:
			txt.text = "Flint";
			break;
		case ItemType.Charcoal:
			txt.text = "Charcoal";
			break;
		case ItemType.SunflowerSeed:
			txt.text = "Sunflower";
			break;
		case ItemType.CornSeed:
			txt.text = "Corn";
			break;
		case ItemType.CarrotSeed:
			txt.text = "Carrot";
			break;
		case ItemType.Oil:
			txt.text = "Oil";
			break;
		case ItemType.AnimalSkin:
			txt.text = "Animal Skin";
			break;
		case ItemType.Fiber:
			txt.text = "Fiber";
			break;
		// Types starting with B get their name without the prefix.
		case ItemType.BFloor:
			txt.text = "Floor";
			break;
		case ItemType.BRoof:
			txt.text = "Roof";
			break;
		case ItemType.BWall:
			txt.text = "Wall";
			break;
		case ItemType.BWallWD:
			txt.text = "Door";
			break;
		case ItemType.BWallWW:
			txt.text = "Window";
			break;
		case ItemType.BTable:
			txt.text = "Big Table";
			break;
		case ItemType.BTableM:
			txt.text = "Table";
			break;
		case ItemType.BTableS:
			txt.text = "Small Table";
			break;
		case ItemType.BStair:
			txt.text = "Stair";
			break;
		case ItemType.BBed:
			txt.text = "Bed";
			break;
		case ItemType.BBox:
			txt.text = "Box";
			break;
		case ItemType.BTableA:
			txt.text = "ChemistryTable";
			break;
		case ItemType.BTableW:
			txt.text = "WeaponTable";
			break;
		case ItemType.BTableB:
			txt.text = "WorkShop";
			break;
		case ItemType.BTorch:
			txt.text = "Torch";
			break;
		case ItemType.BMetalTrap:
			txt.text = "MetalTrap";
			break;
		// Types not listed keep whatever text the component already had.
		default:
			break;
		}
	}
}

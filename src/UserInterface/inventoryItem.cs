/*
 * A draggable inventory button for one item type that shows a count and takes its usage from the
 * ItemsSetup catalogue. A click dispatches to eating, using, equipping, wearing or moving items
 * between the box and the backpack. Dragging works on a clone: it is lifted into a shared floating
 * parent a frame later, a panel's OnDrop may adopt it, and OnEndDrag destroys it otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler{

	InventoryPanel _parentInventory;
	public ItemType type;
	int _count;
	bool _showCount;
	Text _countText;
	public Vector3 startPosition;
	public Transform startParent;
	CanvasGroup _canvasGroup;
	static Transform _floatingParent;
	ItemUsingType _usingType = ItemUsingType.NotSet;
	public static InventoryItem itemBeingDragged = null;
	public static bool canDrag;
	public ItemStats itemStats = null;
	public bool showCountOnStart = true;

	public InventoryPanel parentInventory{
		get{ 
			if (_parentInventory == null) {
				_parentInventory = GetComponentInParent<InventoryPanel> ();
			}
			return _parentInventory;
		}
		set{ _parentInventory = value; }
	}

	public ItemUsingType usingType{
		get{ 
			// NotSet means not yet loaded: the first read fetches the catalogue value and caches
			// it.
			if (_usingType == ItemUsingType.NotSet) {
				_usingType = ItemsSetup.Instance.itemsDictionary [this.type].usingType;
			}
			return _usingType;
		}
		set {
			_usingType = value;
		}
	}

	public int count{ 
		get{ return _count; }
		set {
			// The label is the first Text found among the children, so the count text must be that
			// one.
			this.countText.text = value.ToString();
			_count = value;
		}
	}

	public bool showCount{ 
		get{ return _showCount; }
		set {
			this.countText.enabled = value;
			_showCount = value;
		}
	}

	public Text countText
	{
		get {
			if (_countText == null) {
				_countText = GetComponentInChildren<Text> ();
			}
			return _countText;
		}	
	}

	public CanvasGroup canvasGroup
	{
		get {
			if (_canvasGroup == null) {
				_canvasGroup = GetComponent<CanvasGroup> ();
			}
			return _canvasGroup;
		}	
	}

	public static Transform floatingParent {
		get {
			if (_floatingParent == null) {
				// Created once under the first Canvas found and shared by all items, so a Canvas
				// must exist on first use.
				Canvas canvas  = GameObject.FindObjectOfType<Canvas> ();
				GameObject go = new GameObject ("floatingParent");
				go.transform.SetParent (canvas.transform, false);
				go.AddComponent<RectTransform> ();
				_floatingParent = go.transform;
			}
			return _floatingParent;
		}
	}

	void Start() {
		this.showCount = showCountOnStart;
	}

	public void OnBeginDrag (PointerEventData eventData){
		// The static field holds the clone, not this button, and the clone is given this button's
		// inventory and count directly.
		itemBeingDragged = Instantiate (this);
		itemBeingDragged.parentInventory = parentInventory;
		itemBeingDragged.count = count;
		StartCoroutine (PrepareToDrag ());
	}

	IEnumerator PrepareToDrag(){
		// Reparenting waits for the end of the frame; turning off blocksRaycasts then lets the
		// pointer reach the panel underneath, so that panel receives OnDrop.
		yield return new WaitForEndOfFrame ();
		itemBeingDragged.MakeItemFloating ();
	}

	public void MakeItemFloating(){
		startPosition = transform.position;
		startParent = transform.parent;
		transform.SetParent (floatingParent);
		canvasGroup.blocksRaycasts = false;
		Debug.Log ("PrepareToDrag : " + gameObject.name);
	}

	public void OnDrag (PointerEventData eventData){

	}

	public void OnEndDrag (PointerEventData eventData){
		// A panel that accepted the drop has already reassigned the clone's parentInventory. An
		// unchanged parent means a rejected drop or a drop back onto the same panel, so the clone
		// is discarded.
		if (itemBeingDragged.parentInventory == parentInventory) {
			Destroy (itemBeingDragged.gameObject);
		}
		itemBeingDragged = null;
	}

	public void ItemClick(){
		switch (usingType) {
		case ItemUsingType.Eat:
			Eat ();
			break;
		case ItemUsingType.Use:
			Use ();
			break;
		case ItemUsingType.Equip:
			Equip ();
			break;
		case ItemUsingType.PlayPhrase:
			PlayPhrase ();
			break;
		case ItemUsingType.Loot:
			Loot ();
			break;
		case ItemUsingType.Poot:
			Poot ();
			break;
		case ItemUsingType.Wear:
			Wear ();
			break;
		default:
			break;
		}
	}

	public void Eat(){
		GameController.Instance.Eat (type);
	}

	public void Use(){
		LANRIDORFlurry.Instance.pSetEventKeyVal ("Use Item", type.ToString());
		GameController.Instance.CreateItem (type);	
	}

	public void Equip(){
		GameController.Instance.Equip (type);
	}

	public void Wear(){
		GameController.Instance.Wear (type);
	}

	public void PlayPhrase(){
	}

	// тут все действия с предметами при нажатии на лутание( на одиночные ресурсы)
	public void Loot()
	{
		// Pushes this button's count into the backpack box first, and only then, if looting is
		// allowed, removes the type from the box pack; Poot reverses the direction, guarded by
		// CanPoot.
		InventoryBackpackBox.Instance.UpdateItemCount (type, count);
		if (GameController.Instance.canloot) {
			BoxPack.Instance.RemoveItem (type, true);
		}
	}

	public void Poot()
	{
		BoxPack.Instance.UpdateItemCount (type, count);
		if (BoxPack.Instance.CanPoot) {
			InventoryBackpack.Instance.RemoveItemFull (type);
			InventoryBackpackBox.Instance.RemoveItem (type, true);
		}
	}
}

/*
 * Records, in one static field shared by all instances, the object a UI drag started on, and
 * clears it when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDragHandler : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	public static GameObject itemBeingDragged;

	public void OnBeginDrag (PointerEventData eventData){
		itemBeingDragged = gameObject;
	}

	public void OnEndDrag (PointerEventData eventData){
		itemBeingDragged = null;
	}
}

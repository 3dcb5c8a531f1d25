/*
 * Holds one item type value on a scene object, set in the Inspector.
 */
using UnityEngine;

public class CraftingObject : MonoBehaviour {
    public ItemType currentType;
}

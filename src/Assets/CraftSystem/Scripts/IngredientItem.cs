/*
 * Shows one crafting requirement as an icon and a text, white when the player's backpack covers it
 * and red when not, with the answer kept in isEnough.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientItem : MonoBehaviour
{
    public Image icon;
    public Text countText;
    public ItemType Type;
    public int needCount;
    public bool isEnough;

    public void Set(CraftingIngredient ingredient)
    {
        Type = ingredient.type;
        needCount = ingredient.count;
        icon.sprite = ItemsSetup.Instance.GetItemSprite(Type);
        UpdateCount();
    }

    /// <summary>
    /// Tools are checked only for presence and show their name instead of a count; needCount keeps
    /// its old value.
    /// </summary>
    public void Set(ItemType tool)
    {
        Type = tool;
        icon.sprite = ItemsSetup.Instance.GetItemSprite(Type);
        UpdateContains();
    }

    public void UpdateCount()
    {
        // A type missing from the backpack counts as 0; with 2 held and 3 needed the text reads
        // 2/3 in red.
        int have = InventoryBackpack.Instance.itemsDictionary.ContainsKey(Type) ? InventoryBackpack.Instance.itemsDictionary[Type].count : 0;
        isEnough = have >= needCount;
        countText.text = have + "/" + needCount;
        countText.color = isEnough ? Color.white : Color.red;
    }

    public void UpdateContains()
    {
        isEnough = InventoryBackpack.Instance.itemsDictionary.ContainsKey(Type);
        countText.text = ItemsSetup.Instance.GetName(Type);
        countText.color = isEnough ? Color.white : Color.red;
    }
}

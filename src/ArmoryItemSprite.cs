/*
 * Unequips the clothing item shown in an armory slot when it is clicked, as long as the inventory
 * has room. It puts the slot's sprite back to the one captured in Awake, takes the item's
 * resistance and max-stat bonuses off the player data, removes the slot from the controller's list
 * and returns the item to the inventory. The slot is then marked as Fists, which counts as empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArmoryItemSprite : MonoBehaviour {
    public Sprite TempSprite;
    public Image SlotImage;
    public ItemType Type;
    public Slot slot;

    /// <summary>
    /// The sprite the image shows at startup is kept so that unequipping can put it back.
    /// </summary>
    private void Awake()
    {
        SlotImage = GetComponent<Image>();
        TempSprite = SlotImage.sprite;
    }

    public void Onclick()
    {
        ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[Type];

        ClothesStats clothesStats = itemStats as ClothesStats;

        // Fists is the empty state, so clicking an empty slot does nothing.
        if (Type != ItemType.Fists)
        {
            if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
            {
                SlotImage.sprite = TempSprite;

                GameController.Instance.playerData.resistance -= clothesStats.Resistance;
                // The resistance is kept within 0..1. For example, 0.3 minus 0.5 gives -0.2, which
                // is clamped to 0.
                GameController.Instance.playerData.resistance = Mathf.Clamp(GameController.Instance.playerData.resistance, 0, 1);

                GameController.Instance.Slots.Remove(slot);

                GameController.Instance.LootTheItem(Type);

                GameController.Instance.playerData.ChangeMaxStats(
                        -clothesStats.AddHealth,
                        -clothesStats.AddEnergy,
                        -clothesStats.AddWarm,
                        -clothesStats.WarmCoaf,
                        0
                    );
                Type = ItemType.Fists;
            }
        }
    }
}

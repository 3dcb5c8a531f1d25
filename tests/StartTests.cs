/*
 * Starting from the menu and loading the game level must leave one Fists in the backpack, Fists as
 * the current weapon, and the intro showing.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MenuStartsTheGameWithFistsAndTheIntro()
    {
        Island.Start("menu");
        Island.Run("wait 0.2", "call Menu MenuManager LoadLevel game", "wait 1");

        Assert.Equal(1, InventoryBackpack.Instance.itemsDictionary[ItemType.Fists].count);
        Assert.Equal(ItemType.Fists, GameController.Instance.weaponController.currentWeaponType);
        Assert.True(GameController.Instance.intro.activeSelf);
    }
}

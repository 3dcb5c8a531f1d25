/*
 * Drives an Island scene through text commands to check weapon behaviour: melee tools chopping
 * trees and rocks, tool durability and breakage, the flare gun and its oil ammunition, bow pulling
 * and arrow hits, fishing on water versus on land, flower growth and a gun held by a bot. Each
 * test starts with Island.Play and its starting items, equips through the inventory UI, places the
 * player with "move" commands, holds fire for a set time and then asserts on component fields and
 * UI images. Assertions follow fixed "wait" and fire durations, so changing a duration can change
 * which state is observed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// Clicks the "(Clone)" backpack item of that name; inventory names have spaces ("Pick Axe",
    /// "Flare Gun"), unlike the arm objects read by W.
    /// </summary>
    static void Equip(string itemName)
    {
        Island.Run("call \"Canvas/Game/Inventory/Backpack/" + itemName + "Item(Clone)\" InventoryItem ItemClick");
    }

    static void Fire(string seconds)
    {
        // Press, wait and release go in one Run call, so fire is held for the given number of
        // seconds.
        Island.Run("call FPSController WeaponController SetFire true", "wait " + seconds, "call FPSController WeaponController SetFire false");
    }

    static T Get<T>(string path) where T : Component
    {
        return IslandHost.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Takes the weapon object name under the camera arm, e.g. "FlareGun", not the spaced inventory
    /// name.
    /// </summary>
    static Weapon W(string name)
    {
        return Get<Weapon>("FPSController/Main Camera/Arm/" + name);
    }

    [Fact]
    public void AxeSwingsChopTheTreeIntoWood()
    {
        Island.Play("Axe");
        Equip("Axe");
        TreeController tree = Get<TreeController>("Island/Tree");
        Island.Run("move FPSController 0 1 -11.5");
        Fire("0.1");
        // After 0.1 s of swinging, the tree drops from 5 to 1.4 health, and the resource bar fill
        // is 1.4 / 5 = 0.28.
        Assert.Equal(5 - 3.6f, tree.treeHealth, 3);
        Assert.Equal((5 - 3.6f) / 5, Get<Image>("Canvas/Game/Playing/ResourceHealth/Fill").fillAmount, 3);
        Assert.True(GameController.Instance.healthBarForResources.gameObject.activeSelf);
        // One hit costs one durability point, 50 to 49.
        Assert.Equal(49, W("Axe").Durability);
        Assert.InRange(GameController.Instance.playerData.energyCurrent, 95, 96);
        // A second swing after 0.6 s finishes the tree: Assert.False(tree) passes once the object
        // is destroyed, and it must yield 3 wood, one score and one XP and hide the resource bar.
        Island.Run("wait 0.6");
        Fire("0.1");
        Island.Run("wait 0.1");
        Assert.False(tree);
        Assert.Equal(3, Island.Count(ItemType.Wood));
        Assert.Equal(1, GameController.Instance.scores);
        Assert.Equal(1, GameController.Instance.playerXP);
        Assert.False(GameController.Instance.healthBarForResources.gameObject.activeSelf);
    }

    [Fact]
    public void RockRefillsWithRandomStoneAndTiredSwingsAndFistsDoNothing()
    {
        Island.Play("PickAxe");
        // Lowering energy by 97 blocks the swing: the melee trigger stays off and the rock keeps 5
        // health.
        Island.Run("move FPSController -10 1 -11.5", "call GameController PlayerData ChangeEnergy -97");
        Fire("0.3");
        Assert.False(Get<BoxCollider>("FPSController/MeleeTrigger").enabled);
        Assert.Equal(5, Get<TreeController>("Island/Rock").treeHealth);
        Island.Run("call GameController PlayerData ChangeEnergy 100");
        // With energy restored, a 0.04 s press enables the trigger, the MeleeTriggerOff animation
        // event disables it again, and fist swings leave the rock at 5.
        Fire("0.04");
        Assert.True(Get<BoxCollider>("FPSController/MeleeTrigger").enabled);
        Island.Run("call \"FPSController/Main Camera\" AnimationEventsHelper MeleeTriggerOff", "wait 0.5");
        Assert.False(Get<BoxCollider>("FPSController/MeleeTrigger").enabled);
        Assert.Equal(5, Get<TreeController>("Island/Rock").treeHealth);

        Equip("Pick Axe");
        // 1.2 s of pick axe swings leave the rock standing at 2 health with one score; the stone
        // drop is random, so only the range 1 to 4 is checked.
        Fire("1.2");
        TreeController rock = Get<TreeController>("Island/Rock");
        Assert.True(rock);
        Assert.Equal(2, rock.treeHealth);
        Assert.Equal(1, GameController.Instance.scores);
        Assert.InRange(Island.Count(ItemType.Stone), 1, 4);
    }

    [Fact]
    public void WornOutAxeBreaksBackToFists()
    {
        Island.Play("Axe", "Axe");
        Equip("Axe");
        // With durability forced to 1, the next hit breaks the axe and switches to fists; one of
        // the two starting axes remains, and the Axe weapon reports a full 50 again.
        W("Axe").Durability = 1;
        Island.Run("move FPSController 0 1 -11.5");
        Fire("0.1");
        Island.Run("wait 1.2");
        Assert.Equal(ItemType.Fists, GameController.Instance.weaponController.currentWeaponType);
        Assert.Equal(1, Island.Count(ItemType.Axe));
        Assert.Equal(50, W("Axe").Durability);
    }

    [Fact]
    public void MeleeAndFlareGunHitTheDeer()
    {
        Island.Play("Sword", "Oil", "Oil");
        BotController deer = Get<BotController>("Island/Deer");
        Island.Run("move FPSController 20 1 -21.6", "move Island/Deer 20 1 -20");
        // Fists are equipped at start; one hit brings the deer to between 14 and 14.5, and fists
        // lose no durability.
        Fire("0.1");
        Assert.InRange(deer.HealthCurrent, 14, 14.5f);
        Assert.Equal(50, W("Fists").Durability);

        Equip("Flare Gun");
        Weapon gun = W("FlareGun");
        Assert.Equal(3, gun.bulletsInMag);
        Island.Run("move FPSController 20 1 -25", "move Island/Deer 20 1 -20");
        Fire("0.1");
        Assert.InRange(deer.HealthCurrent, 4, 6.5f);
        // Fired from the origin, the flare lands at z 60, and GlobalFire is shown for less than
        // 0.5 s.
        Island.Run("move FPSController 0 1 0", "wait 0.3");
        Fire("0.1");
        GameObject flare = IslandHost.Find("GlobalFire");
        Assert.True(flare.activeSelf);
        Assert.Equal(60, flare.transform.position.z, 2);
        Island.Run("wait 0.5");
        Assert.False(flare.activeSelf);
        // The third shot empties the magazine; after 1.5 s one oil has refilled all 3 rounds, so
        // oil goes from 2 to 1.
        Fire("0.1");
        Island.Run("wait 0.3");
        Assert.Equal(0, gun.bulletsInMag);
        Assert.Equal(2, Island.Count(ItemType.Oil));
        Island.Run("wait 1.5");
        Assert.Equal(3, gun.bulletsInMag);
        Assert.Equal(1, Island.Count(ItemType.Oil));
    }

    [Fact]
    public void EmptyGunAndBowDoNotShoot()
    {
        // With no Oil and no arrows, firing must neither light the flare nor nock an arrow.
        Island.Play("Sword", "Bow");
        Equip("Flare Gun");
        Fire("0.5");
        Assert.False(IslandHost.Find("GlobalFire").activeSelf);
        Equip("Bow");
        Fire("1.5");
        Assert.Equal(0, IslandHost.Find("FPSController/Main Camera/Arm/Bow/ArrowPlace").transform.childCount);
    }

    [Fact]
    public void PulledArrowFliesIntoTheDeerAndTheTreeThenGoes()
    {
        Island.Play("Bow", "Arrow 3");
        Equip("Bow");
        Weapon bow = W("Bow");
        // Holding fire for 0.5 s nocks an arrow, but the bow counts as pulled only by 1.1 s; the
        // deer is moved into line before release.
        Island.Run("move FPSController 20 1 -23", "call FPSController WeaponController SetFire true", "wait 0.5");
        Assert.Equal(1, IslandHost.Find("FPSController/Main Camera/Arm/Bow/ArrowPlace").transform.childCount);
        Assert.False(bow.bowIsPulled);
        Island.Run("wait 0.6", "move Island/Deer 20 1 -20");
        Assert.True(bow.bowIsPulled);
        Island.Run("call FPSController WeaponController SetFire false", "wait 0.6");
        // The arrow stays as a child of the deer it hit; the kill gives two drops, meat and
        // leather in any mix.
        Arrow arrow = Get<BotController>("Island/Deer").GetComponentInChildren<Arrow>();
        Assert.True(arrow.hasHit);
        Assert.Equal(2, Island.Count(ItemType.Meat) + Island.Count(ItemType.Leather));
        Island.Run("wait 1.5");
        // After 1.5 s one arrow is reloaded from the 3 given, leaving 2 in the inventory.
        Assert.Equal(1, bow.bulletsInMag);
        Assert.Equal(2, Island.Count(ItemType.Arrow));

        // A second shot from z -16 sticks in the tree, and that arrow is destroyed within 10 s.
        Island.Run("move FPSController 0 1 -16");
        Fire("1.1");
        Island.Run("wait 0.8");
        Arrow stuck = IslandHost.Find("Island/Tree").GetComponentInChildren<Arrow>();
        Assert.True(stuck.hasHit);
        Island.Run("wait 10");
        Assert.False(stuck);
    }

    [Fact]
    public void CastOntoTheRiverCatchesAFish()
    {
        Island.Play("FishingPole");
        Equip("Fishing Pole");
        Weapon rod = W("FishingPole");
        rod.fishingChance = 2;
        Island.Run("move FPSController 0 1 58");
        Fire("0.1");
        // A cast onto the river starts fishTimer at 20; after 11 s the circle is about half
        // filled, and after 21.5 s in all one fish is caught and the circle hidden.
        Assert.Equal(20, rod.fishTimer);
        Island.Run("wait 11");
        Assert.InRange(Get<Image>("Canvas/Game/Playing/FishingTimer/Circle/Fill").fillAmount, 0.45f, 0.55f);
        Assert.True(IslandHost.Find("Canvas/Game/Playing/FishingTimer/Circle").activeSelf);
        Island.Run("wait 10.5");
        Assert.Equal(1, Island.Count(ItemType.Fish));
        Assert.False(IslandHost.Find("Canvas/Game/Playing/FishingTimer/Circle").activeSelf);
    }

    [Fact]
    public void FishingOnLandOrWalkingAwayReelsIn()
    {
        Island.Play("FishingPole");
        Equip("Fishing Pole");
        Weapon rod = W("FishingPole");
        // A cast at the start position lands on ground: within 1.5 s the timer is back at 0 and
        // the rod can fire again.
        Fire("0.1");
        Island.Run("wait 1.5");
        Assert.Equal(0, rod.fishTimer);
        Assert.True(rod.canFire);
        Island.Run("move FPSController 0 1.5 58");
        Fire("0.1");
        Island.Run("wait 1.5");
        Assert.True(rod.fishTimer > 0);
        // Walking from z 58 to z 50 with the line out resets the timer, and no fish comes later.
        Island.Run("move FPSController 0 1 50", "wait 0.2");
        Assert.Equal(0, rod.fishTimer);
        Assert.True(rod.canFire);
        Island.Run("wait 20");
        Assert.Equal(0, Island.Count(ItemType.Fish));
    }

    [Fact]
    public void FlowerGrowsAndDoublesItsPlantsLoot()
    {
        Island.Play();
        Flower flower = Get<Flower>("Island/FlowerPlant/Bloom");
        TreeController plant = Get<TreeController>("Island/FlowerPlant");
        // The plant's first ingredient count goes from 1 to 2 as the flower grows between 10 s and
        // 55 s, when the flower reports health 4.
        Island.Run("wait 10");
        Assert.Equal(1, plant.loot.ingredients[0].count);
        Assert.InRange(flower.transform.localScale.x, 0.19f, 0.23f);
        Island.Run("wait 45");
        Assert.Equal(2, plant.loot.ingredients[0].count);
        Assert.Equal(4, flower.gethealthcur);
        // With treec cleared, a further 1.1 s must run without "Exception" in the returned output.
        flower.treec = null;
        Assert.DoesNotContain("Exception", Island.Output("wait 1.1"));
    }

    [Fact]
    public void BotGunHitsThePlayerOncePerShot()
    {
        Island.Play();
        // Builds a free-standing bot gun 5 units from the origin: 10 damage, factor 1, range 20
        // and 3 rounds.
        Weapon gun = new GameObject("BotGun").AddComponent<Weapon>();
        (gun.isBot, gun.weaponType, gun.bulletsInMag, gun.baseDamage, gun.DamageCoaf, gun.attackDistance) = (true, WeaponType.Gun, 3, 10, 1, 20);
        gun.transform.position = new Vector3(0, 1, -5);
        gun.SetActive(true);
        Island.Run("wait 0.1", "call BotGun Weapon Fire", "wait 1");
        // The range 90 to 92 fits one 10-point hit from full health, not two, so one Fire call
        // hits once.
        Assert.InRange(GameController.Instance.playerData.healthCurrent, 90, 92);
    }
}

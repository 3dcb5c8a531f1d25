/*
 * Tests the use of backpack items: eating, equipping tools and weapons, wearing clothes and
 * placing buildings. Each test starts a game with Island.Play given item types and clicks items
 * through host commands that call InventoryItem.ItemClick at their backpack paths. It then lets
 * time pass and checks player stats, item counts, the current weapon, slot sprites and placed
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemUseTests
{
    const string Pack = "Canvas/Game/Inventory/Backpack/";

    static PlayerData Data => GameController.Instance.playerData;

    /// <summary>
    /// Backpack items are found by display name, not by type. First Aid, Anti Rad, Water, Hat,
    /// Jacket, Stone Axe, Flare Gun, Box and Wall are the items of types FirstAidAdd, AntiRad,
    /// Bottle, YHat, YBody, Club, Sword, BBox and BWall.
    /// </summary>
    static string Click(string item) => "call \"" + Pack + item + "Item(Clone)\" InventoryItem ItemClick";

    static T Get<T>(string path) => IslandHost.Find(path).GetComponent<T>();

    [Fact]
    public void EatingFoodChangesStatsByItsAmountsAndUsesItUp()
    {
        Island.Play("Meat", "Meat", "FirstAidAdd", "AntiRad", "Bottle");
        // Every stat first drops by 50, so health starts at 50 and the gains have room to show.
        Island.Run("call GameController PlayerData ChangeStats -50 -50 -50 -50 -50", "call GameController PlayerData ChangeWarm -50");
        float fulness = Data.fulnessCurrent, water = Data.waterCurrent, warm = Data.warmcurrent;

        Island.Run(Click("Meat"), Click("First Aid"), Click("Anti Rad"), Click("Water"));

        // One meat adds 15 fulness, water adds 40 and warmth 25. Health ends at 95 and energy at
        // 60, and the object of each used-up item is gone from the backpack.
        Assert.Equal(fulness + 15, Data.fulnessCurrent, 2);
        Assert.Equal(95, Data.healthCurrent, 2);
        Assert.Equal(60, Data.energyCurrent, 2);
        Assert.Equal(water + 40, Data.waterCurrent, 1);
        Assert.Equal(warm + 25, Data.warmcurrent, 1);
        Assert.Equal(1, Island.Count(ItemType.Meat));
        Assert.Equal(0, Island.Count(ItemType.FirstAidAdd) + Island.Count(ItemType.AntiRad) + Island.Count(ItemType.Bottle));
        Assert.Null(GameObject.Find(Pack + "Anti RadItem(Clone)"));
    }

    [Fact]
    public void EatingWhatIsNotFoodChangesNothing()
    {
        Island.Play("Wood", "YHat");
        Island.Run("call GameController PlayerData ChangeStats -50 -50 -50 -50 -50");
        float fulness = Data.fulnessCurrent;

        // Clicking the wood and calling Eat on the wood and the hat leaves fulness, health and
        // both counts unchanged.
        Island.Run(Click("Wood"), "call \"" + Pack + "WoodItem(Clone)\" InventoryItem Eat", "call \"" + Pack + "HatItem(Clone)\" InventoryItem Eat");

        Assert.Equal(fulness, Data.fulnessCurrent);
        Assert.Equal(50, Data.healthCurrent);
        Assert.Equal(1, Island.Count(ItemType.Wood));
        Assert.Equal(1, Island.Count(ItemType.YHat));
    }

    [Fact]
    public void EquippingMakesTheToolCurrentAndShowsItsSpriteAndDurability()
    {
        Island.Play("Axe", "PickAxe");
        // A newly equipped axe shows 100% on the screen item.
        Island.Run(Click("Axe"), "wait 0.1");
        Assert.Equal(ItemType.Axe, GameController.Instance.weaponController.currentWeaponType);
        Assert.Equal("100%", Get<Text>("Canvas/Game/Playing/ScreenItem/Percent").text);

        // Equipping the pick axe makes it the one equipped item, and the axe stays in the
        // backpack. Breaking 20 brings the shown percent to 60%.
        Island.Run(Click("Pick Axe"), "call Canvas/Game/Playing/ScreenItem WeaponsStrenght Breaking 20", "wait 0.1");

        Assert.Equal(ItemType.PickAxe, GameController.Instance.weaponController.currentWeaponType);
        Assert.Equal(new[] { ItemType.PickAxe }, InventoryEquipped.Instance.itemsDictionary.Keys);
        Assert.Equal("PickAxe", Get<Image>("Canvas/Game/Playing/ScreenItem/Tool").sprite.name);
        Assert.Equal("60%", Get<Text>("Canvas/Game/Playing/ScreenItem/Percent").text);
        Assert.Equal(1, Island.Count(ItemType.Axe));
    }

    [Fact]
    public void TheStoneAxeAndTheKnifeBecomeCurrentAndChopTheTreeByTheirOwnCoefficients()
    {
        Island.Play("Club", "Knife");
        TreeController tree = Get<TreeController>("Island/Tree");
        // One swing: stand by the tree, fire for 0.1 seconds, then stop.
        string[] swing = { "move FPSController 0 1 -11.5", "call FPSController WeaponController SetFire true", "wait 0.1", "call FPSController WeaponController SetFire false" };

        Island.Run(Click("Stone Axe"));
        Island.Run(swing);
        Assert.Equal(ItemType.Club, GameController.Instance.weaponController.currentWeaponType);
        // The stone axe takes 3 × (0.5 + 0.5) = 3 from the tree's 5, leaving 2. After a 0.6-second
        // wait, the knife takes 4 × (0.3 + 0.1) = 1.6, leaving 0.4.
        Assert.Equal(5 - 3 * (0.5f + 0.5f), tree.treeHealth, 3);

        Island.Run(Click("Knife"), "wait 0.6");
        Island.Run(swing);
        Assert.Equal(ItemType.Knife, GameController.Instance.weaponController.currentWeaponType);
        Assert.Equal(2 - 4 * (0.3f + 0.1f), tree.treeHealth, 3);
    }

    [Fact]
    public void BowAndGunLoadTheirBulletsFromTheBackpack()
    {
        Island.Play("Bow", "Sword", "Arrow", "Arrow", "Arrow");
        Island.Run(Click("Bow"), "wait 0.1");
        Weapon bow = Get<Weapon>("FPSController/Main Camera/Arm/Bow");
        // With three arrows held, the bow has bulletsInMag 1 and bulletsMag 2, shown as 1 / 2. The
        // flare gun, with no bullets held, has 0 and 0 and makes Sword the current type.
        Assert.Equal((1, 2), (bow.bulletsInMag, bow.bulletsMag));
        Assert.Equal("1 / 2", Data.WeaponStats.text);

        Island.Run(Click("Flare Gun"), "wait 0.1");

        Weapon gun = Get<Weapon>("FPSController/Main Camera/Arm/FlareGun");
        Assert.Equal((0, 0), (gun.bulletsInMag, gun.bulletsMag));
        Assert.Equal(ItemType.Sword, GameController.Instance.weaponController.currentWeaponType);
    }

    [Fact]
    public void WearingFillsTheSlotAndAddsStatsTakingOffGivesThemBack()
    {
        Island.Play("YHat", "YBody");
        Island.Run(Click("Hat"), Click("Jacket"), "wait 0.1");

        Assert.Equal("YBody", Get<Image>("Canvas/Game/Inventory/Body").sprite.name);
        Assert.Equal(ItemType.YHat, Get<ArmoryItemSprite>("Canvas/Game/Inventory/Head").Type);
        // Hat and jacket together give health 120, warmth 130, warm resistance 6, inventory 20 and
        // resistance 0.15.
        Assert.Equal((120f, 130f, 6f, 20), (Data.healthMax, Data.warmmax, Data.WarmResistance, Data.InventoryMaxSize));
        Assert.Equal(0.15f, Data.resistance, 3);
        Assert.Equal(0, Island.Count(ItemType.YHat) + Island.Count(ItemType.YBody));

        // Taking the hat off takes back 10 warmth, 1 warm resistance and 0.05 resistance but
        // leaves health at 120. It also frees the head slot and returns the hat to the backpack.
        Island.Run("call Canvas/Game/Inventory/Head ArmoryItemSprite Onclick", "wait 0.1");

        Assert.Equal("EmptyHead", Get<Image>("Canvas/Game/Inventory/Head").sprite.name);
        Assert.Equal(1, Island.Count(ItemType.YHat));
        Assert.Equal((120f, 120f, 5f), (Data.healthMax, Data.warmmax, Data.WarmResistance));
        Assert.Equal(0.1f, Data.resistance, 3);
        Assert.False(GameController.Instance.Slots.ContainsKey(Slot.head));
    }

    [Fact]
    public void ATakenSlotRefusesASecondItemAndAFullBackpackRefusesTakingOff()
    {
        // The second hat is refused because the head slot is taken. One worn hat means warmth 110
        // and an inventory size of 15.
        Island.Play("YHat", "YHat", "Wood", "Stone", "Stick", "Fiber", "Flint", "Flower", "Iron", "Charcoal", "Leather", "Arrow", "Meat", "Fish", "Bottle");
        Island.Run(Click("Hat"), Click("Hat"), "wait 0.1");
        Assert.Equal(1, Island.Count(ItemType.YHat));
        Assert.Equal((110f, 15), (Data.warmmax, Data.InventorySize));

        // With the backpack full, taking the hat off is refused, and clicking the empty Legs slot
        // changes nothing.
        Island.Run("call Canvas/Game/Inventory/Head ArmoryItemSprite Onclick", "call Canvas/Game/Inventory/Legs ArmoryItemSprite Onclick");

        Assert.Equal(ItemType.YHat, Get<ArmoryItemSprite>("Canvas/Game/Inventory/Head").Type);
        Assert.Equal((1, 110f), (Island.Count(ItemType.YHat), Data.warmmax));
    }

    [Fact]
    public void BuildingShowsASnappedTurnedPreviewAndCreateObjPlacesIt()
    {
        Island.Play("BBox", "BBox");
        // Standing at (8.9, 1, 3) with the slider at 2, the preview snaps to (8, 0.5, 8), turned
        // 90 degrees, and shows the box mesh.
        Island.Run(Click("Box"), "move FPSController 8.9 1 3", "call Canvas/Game/Playing/Rotation Slider set_value 2", "wait 0.1");
        Creator creator = GameController.Instance.creator;
        Assert.Equal(new Vector3(8, 0.5f, 8), creator.transform.position);
        Assert.Equal(90, creator.transform.eulerAngles.y, 2);
        Assert.Equal("BBox Instance", creator.GetComponent<MeshFilter>().mesh.name);

        // CreateObj places a clone at the preview's spot, uses one box and records it in builds[1]
        // with z 8 and angle 90. It then resets the preview to zero scale, Fists and canbuild
        // false.
        Island.Run("call Creator Creator CreateObj", "wait 0.1");

        GameObject box = GameObject.Find("BBox(Clone)");
        Assert.Equal(new Vector3(8, 0.5f, 8), box.transform.position);
        Assert.Equal(1, Island.Count(ItemType.BBox));
        Build saved = GameController.Instance.buildsaver.builds[1];
        Assert.Equal((ItemType.BBox, 8f, box), (saved.it, saved.z, saved.G_O));
        Assert.Equal(90, saved.b, 2);
        Assert.Equal((Vector3.zero, ItemType.Fists, false), (creator.transform.localScale, creator.objtype, creator.canbuild));
    }

    [Fact]
    public void AFloorOnlyItemPlacesOnlyOnItsMeshPlace()
    {
        Island.Play("BWall");
        // Choosing a wall shows its placing mesh. CreateObj away from that place leaves the clone
        // at y -1000 and keeps the item.
        Island.Run(Click("Wall"), "wait 0.1");
        GameObject place = GameObject.Find("Island/WallPlace");
        Assert.True(place.GetComponent<MeshRenderer>().enabled);

        Island.Run("call Creator Creator CreateObj", "wait 0.1");
        GameObject wall = GameObject.Find("BWall(Clone)");
        Assert.Equal(-1000, wall.transform.position.y);
        Assert.Equal(1, Island.Count(ItemType.BWall));

        // At (-20, 1, 26), the wall lands on the place's position, uses the item and hides the
        // place.
        Island.Run("move FPSController -20 1 26", "wait 0.1", "call Creator Creator CreateObj", "wait 0.1");

        Assert.Equal(place.transform.position, wall.transform.position);
        Assert.Equal(0, Island.Count(ItemType.BWall));
        Assert.False(place.GetComponent<MeshRenderer>().enabled);
        Assert.False(GameController.Instance.creator.canbuild);
    }

    [Fact]
    public void CancelAndDeleteTakeThePreviewBackAndKeepTheItem()
    {
        Island.Play("BBox", "BWall");
        // Cancelling removes the box preview. Deleting removes the wall preview and hides its
        // place. Both items stay, and the object type returns to Fists.
        Island.Run(Click("Box"), "wait 0.1", "call Creator Creator CancelCreate", "wait 0.1");
        Assert.Null(GameObject.Find("BBox(Clone)"));

        Island.Run(Click("Wall"), "move FPSController -20 1 26", "wait 0.1", "call Creator Creator DeleteNonBuildOnject", "wait 0.1");

        Assert.Null(GameObject.Find("BWall(Clone)"));
        Assert.False(GameObject.Find("Island/WallPlace").GetComponent<MeshRenderer>().enabled);
        Assert.Equal((1, 1), (Island.Count(ItemType.BBox), Island.Count(ItemType.BWall)));
        Assert.Equal(ItemType.Fists, GameController.Instance.creator.objtype);
    }
}

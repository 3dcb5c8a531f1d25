/*
 * Drives a running game scene through Island command strings and checks looting, box trading, shop
 * purchases and the hot panel by reading singletons such as GameController.Instance and the
 * inventory panels. Each test first calls Play, which starts the game scene, dismisses the intro
 * and tutorial and unpauses before running its own commands. Helpers build command lists (LootAt,
 * Click, Drag), so a test reads as a list of steps. Box overwrites the scene loot box's stacks and
 * capacity before the player reaches it, so box tests start from known contents. Waits inside the
 * command lists give timed behaviour a chance to finish before the assertions read state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LootTests
{
    /// <summary>
    /// Scene paths for the player's backpack, the hot bar, and the two panels of the box screen:
    /// the box's own contents and the player's backpack shown beside it.
    /// </summary>
    const string Pack = "Canvas/Game/Inventory/Backpack", Hot = "Canvas/Game/Playing/HotPanel", BoxPanel = "Canvas/Game/Box/BoxPack", BoxMine = "Canvas/Game/Box/Backpack";
    /// <summary>
    /// FewerSlots passes -13 as the last ChangeMaxStats argument; the full-backpack tests use it to
    /// lower the backpack's capacity so that new kinds stop fitting.
    /// </summary>
    const string OpenInventory = "call Canvas/Game/Inventory GameObject SetActive true", FewerSlots = "call GameController PlayerData ChangeMaxStats 0 0 0 0 -13";

    static GameController Gc => GameController.Instance;
    static Dictionary<ItemType, InventoryItem> Items => InventoryBackpack.Instance.itemsDictionary;
    /// <summary>
    /// Returns 0 when the panel has no entry for the type, so a missing stack reads as empty
    /// instead of throwing.
    /// </summary>
    static int Count(InventoryPanel panel, ItemType type) => panel.itemsDictionary.TryGetValue(type, out InventoryItem i) ? i.count : 0;

    /// <summary>
    /// Waits for startup, switches the intro off, opens and then hides the tutorial, and unpauses;
    /// the last short wait lets a frame pass before the test's own commands run.
    /// </summary>
    static void Play(params string[] commands)
    {
        Island.Start("game");
        Island.Run("wait 0.5", "call GameController GameController SwitchIntro false", "call GameController GameController OpenTutor",
            "call Canvas/Tutor GameObject SetActive false", "call GameController GameController SetPause false", "wait 0.2");
        Island.Run(commands);
    }

    /// <summary>
    /// Moves the player to (x, 1, z), waits for the loot trigger to register, asks to loot, then
    /// waits 1.6 s so the results are in place before any assertion reads them.
    /// </summary>
    static string[] LootAt(float x, float z) =>
        new[] { $"move FPSController {x} 1 {z}", "wait 0.2", "call GameController GameController WantToLootTheItem", "wait 1.6" };

    /// <summary>
    /// Item buttons are named after the item plus a clone suffix: Click(Hot, "Water",
    /// "Item(Clone)(Clone)") targets the hot bar's copy of the water button, not the backpack one.
    /// </summary>
    static string Click(string panel, string name, string clone = "Item(Clone)") => $"call \"{panel}/{name}{clone}\" InventoryItem ItemClick";

    /// <summary>
    /// Sorts both sides so dictionary key order does not matter; the number of kinds must still
    /// match exactly.
    /// </summary>
    static void Same(IEnumerable<ItemType> kinds, params ItemType[] expected) => Assert.Equal(expected.OrderBy(t => t), kinds.OrderBy(t => t));

    /// <summary>
    /// Simulates dragging a backpack item onto the hot bar as begin-drag, drop on the panel, then
    /// end-drag; the wait lets the drag start take effect before the drop.
    /// </summary>
    static string[] Drag(string name) => new[] { $"call \"{Pack}/{name}Item(Clone)\" InventoryItem OnBeginDrag null", "wait 0.1",
        $"call {Hot} InventoryHotPanel OnDrop null", $"call \"{Pack}/{name}Item(Clone)\" InventoryItem OnEndDrag null" };

    /// <summary>
    /// Reads alternating kind/count pairs: "Fish 2 Iron 1" gives stacks Fish×2 and Iron×1. Because
    /// of s.Length / 2, an odd trailing token is ignored. Enum.Parse throws on an unknown kind and
    /// int.Parse on a non-number.
    /// </summary>
    static LootItem Box(string stacks, int max)
    {
        LootItem box = GameObject.Find("Island/LootBox").GetComponent<LootItem>();
        string[] s = stacks.Split(' ');
        box.whatToLoot = Enumerable.Range(0, s.Length / 2).Select(i => new CraftingIngredient { type = System.Enum.Parse<ItemType>(s[2 * i]), count = int.Parse(s[2 * i + 1]) }).ToList();
        box.MaxSize = max;
        return box;
    }

    /// <summary>
    /// The pile at (10, 0) gives varying amounts, so wood and stone are checked as ranges. Emptying
    /// the pile removes it and hides the loot button. The well at (10, 10) gives one bottle and
    /// stays in the scene. The spot at (10, 30) adds exactly 100 to the score.
    /// </summary>
    [Fact]
    public void PickingUpLootWaterAndTreasure()
    {
        Play("move FPSController 10 1 0", "wait 0.2");
        Assert.True(Gc.btnLoot.activeSelf);
        Island.Run(LootAt(10, 0));
        Assert.InRange(Items[ItemType.Wood].count, 1, 3);
        Assert.InRange(Items[ItemType.Stone].count, 1, 2);
        Assert.Contains("You picked up a Stone", Gc.lootJournal.text.text);
        Assert.Null(GameObject.Find("Island/Loot"));
        Assert.False(Gc.btnLoot.activeSelf);

        Island.Run(LootAt(10, 10));
        Assert.Equal(1, Items[ItemType.Bottle].count);
        Assert.NotNull(GameObject.Find("Island/Well"));

        Island.Run(LootAt(10, 30));
        Assert.Equal(100, Gc.scores);
    }

    [Fact]
    public void FullBackpackTakesOnlyKindsItHasAndShowsItIsFull()
    {
        // With the capacity lowered, wood is taken but stone is not. The pile stays in the scene
        // holding only its stone stack, and the full notice clears itself within 2.5 s.
        Play(FewerSlots);
        Island.Run(LootAt(10, 0));
        Assert.True(Items.ContainsKey(ItemType.Wood));
        Assert.False(Items.ContainsKey(ItemType.Stone));
        Assert.Equal(ItemType.Stone, GameObject.Find("Island/Loot").GetComponent<LootItem>().whatToLoot.Single().type);
        Assert.True(Gc.inventoryIsFullInfo.activeSelf);
        Island.Run("wait 2.5");
        Assert.False(Gc.inventoryIsFullInfo.activeSelf);

        // The well's bottle is refused as well, and the refusal is the last journal entry.
        Island.Run(LootAt(10, 10));
        Assert.False(Items.ContainsKey(ItemType.Bottle));
        Assert.Equal("Can`t loot", Gc.lootJournal.messages.Last().text);
    }

    [Fact]
    public void FishSpotGivesAFishOnlySometimes()
    {
        Play("move FPSController 10 1 20", "wait 0.2");
        // A disabled template is copied once so each pass can spawn a fresh active spot, because
        // looting removes the spot. Out of 60 tries, a fish count of 1 to 59 shows at least one
        // catch and at least one miss.
        GameObject spot = Object.Instantiate(GameObject.Find("Island/FishSpot"));
        spot.SetActive(false);
        for (int i = 0; i < 60; i++)
        {
            Object.Instantiate(spot).SetActive(true);
            Island.Run("wait 0.1", "call GameController GameController LootTheItem", "wait 0.1");
        }
        Assert.InRange(Count(InventoryBackpack.Instance, ItemType.Fish), 1, 59);
        Assert.Null(GameObject.Find("Island/FishSpot"));
    }

    [Fact]
    public void LootBoxTradesStacksWithTheBackpackAndKeepsTheRest()
    {
        // Looting the pile first gives the backpack wood and stone, which the box screen then
        // shows on the player's side.
        Play(LootAt(10, 0));
        LootItem box = GameObject.Find("Island/LootBox").GetComponent<LootItem>();
        Assert.NotEmpty(box.whatToLoot);
        // The scene box's generated stacks contain no Map-grade items; Box then replaces them with
        // fixed stacks.
        Assert.All(box.whatToLoot, s => Assert.NotEqual(itemsGrade.Map, ItemsSetup.Instance.itemsDictionary[s.type].Grade));
        Box("Fish 2 Iron 1", 8);
        int stones = Items[ItemType.Stone].count;

        Island.Run(LootAt(20, 0));
        // Opening the box shows its panel and pauses the game. The counter reads used/max: 2
        // stacks against MaxSize 8, after a frame's wait.
        Assert.True(Gc.boxpanel.activeSelf);
        Assert.Equal(GameState.Pause, Gc.playerData.gameState);
        Same(BoxPack.Instance.itemsDictionary.Keys, ItemType.Fish, ItemType.Iron);
        Same(InventoryBackpackBox.Instance.itemsDictionary.Keys, ItemType.Wood, ItemType.Stone);
        Island.Run("wait 0.1");
        Assert.Equal("2 / 8", GameObject.Find("Canvas/Game/Box/Counter").GetComponent<UnityEngine.UI.Text>().text);

        // A click moves a whole stack each way: both fish go to the backpack and also appear on
        // the box screen's backpack side, while all the stones go into the box.
        Island.Run(Click(BoxPanel, "Fish"), Click(BoxMine, "Stone"), "wait 0.1");
        Assert.Equal(2, Items[ItemType.Fish].count);
        Assert.Equal(2, InventoryBackpackBox.Instance.itemsDictionary[ItemType.Fish].count);
        Assert.False(Items.ContainsKey(ItemType.Stone));
        Assert.Equal(stones, BoxPack.Instance.itemsDictionary[ItemType.Stone].count);

        // After the box closes and play resumes, whatToLoot holds what was left in the box (Iron 1
        // and the stones), and Fish is gone.
        Island.Run("call GameController GameController poot2backpack", "call FPSController WeaponController CloseInventory", "wait 0.1");
        Assert.False(Gc.boxpanel.activeSelf);
        Assert.Equal(GameState.Play, Gc.playerData.gameState);
        Assert.Equal(new[] { "Iron 1", "Stone " + stones }, box.whatToLoot.Select(s => s.type + " " + s.count).OrderBy(s => s));

        // Walking away and back reopens the box with the kept stacks, so its contents persist
        // across openings.
        Island.Run("move FPSController 20 1 10", "wait 0.2");
        Island.Run(LootAt(20, 0));
        Same(BoxPack.Instance.itemsDictionary.Keys, ItemType.Stone, ItemType.Iron);
    }

    [Fact]
    public void FullBoxTakesOnlyKindsItHasAndFullBackpackTakesNothingNew()
    {
        // MaxSize 2 with two stacks makes the box full. A new kind (stone) is refused and stays in
        // the backpack, while wood, a kind the box holds, merges to 2 + wood.
        Play(LootAt(10, 0));
        Box("Wood 2 Iron 1", 2);
        int wood = Items[ItemType.Wood].count;
        Island.Run(LootAt(20, 0));

        Island.Run(Click(BoxMine, "Stone"));
        Assert.False(BoxPack.Instance.CanPoot);
        Assert.False(BoxPack.Instance.HaveItem(ItemType.Stone));
        Assert.True(Items.ContainsKey(ItemType.Stone));

        Island.Run(Click(BoxMine, "Wood"), "wait 0.1");
        Assert.Equal(2 + wood, BoxPack.Instance.itemsDictionary[ItemType.Wood].count);
        Assert.False(Items.ContainsKey(ItemType.Wood));

        // With the backpack shrunk, taking iron out of the box fails: the iron stays in the box
        // and "Can`t loot" is logged.
        Island.Run(FewerSlots, Click(BoxPanel, "Iron"), "wait 0.1");
        Assert.False(Items.ContainsKey(ItemType.Iron));
        Assert.True(BoxPack.Instance.HaveItem(ItemType.Iron));
        Assert.Equal("Can`t loot", Gc.lootJournal.messages.Last().text);

        // The single-type overload adds a delta: -1 takes 2 + wood down to 1 + wood, and -1 - wood
        // brings it to zero. After the array call for iron, the test expects an empty box.
        BoxPack.Instance.UpdateItemCount(ItemType.Wood, -1);
        Assert.Equal(1 + wood, BoxPack.Instance.itemsDictionary[ItemType.Wood].count);
        BoxPack.Instance.UpdateItemCount(ItemType.Wood, -1 - wood);
        BoxPack.Instance.UpdateItemCount(new[] { ItemType.Iron }, new[] { 0 });
        Assert.Equal(0, BoxPack.Instance.CurrentSize);
    }

    [Fact]
    public void ShopSellsForScores()
    {
        // The treasure brings scores to 100, and one BuyWood gives 5 wood and leaves 50.
        Play(LootAt(10, 30));
        Island.Run(OpenInventory, "call Canvas/Game/Inventory/Shop/BuyWood BuyResource BuyR");
        Assert.Equal(5, Items[ItemType.Wood].count);
        Assert.Equal(50, Gc.scores);
    }

    [Fact]
    public void ShopRefusesWithoutScoresOrRoom()
    {
        // With no scores, BuyWood adds nothing. With 150, the first purchase leaves 100. Arrows
        // are then refused for lack of room without charging, and the full notice hides within 1.1
        // s. More wood is still bought, since that kind is already held: 5 + 5 = 10.
        Play(OpenInventory, "call Canvas/Game/Inventory/Shop/BuyWood BuyResource BuyR");
        Assert.False(Items.ContainsKey(ItemType.Wood));

        Gc.scores = 150;
        Island.Run("call Canvas/Game/Inventory/Shop/BuyWood BuyResource BuyR", FewerSlots, "call Canvas/Game/Inventory/Shop/BuyArrows BuyResource BuyR");
        Assert.False(Items.ContainsKey(ItemType.Arrow));
        Assert.Equal(100, Gc.scores);
        Assert.True(Gc.inventoryIsFullInfo.activeSelf);
        Island.Run("wait 1.1");
        Assert.False(Gc.inventoryIsFullInfo.activeSelf);

        Island.Run("call Canvas/Game/Inventory/Shop/BuyWood BuyResource BuyR");
        Assert.Equal(10, Items[ItemType.Wood].count);
    }

    [Fact]
    public void HotPanelTakesADroppedItemAndFollowsItsCount()
    {
        // Once the bottle is on the hot bar, looting a second bottle raises the hot bar's count to
        // 2. Using it from the hot bar brings the backpack back to 1 and updates the hot bar's
        // text to "1".
        Play(LootAt(10, 10));
        Island.Run(OpenInventory);
        Island.Run(Drag("Water"));
        Island.Run("call FPSController WeaponController CloseInventory", "move FPSController 0 1 0", "wait 0.2");
        Island.Run(LootAt(10, 10));
        Assert.Equal(2, InventoryHotPanel.Instance.itemsDictionary[ItemType.Bottle].count);
        Island.Run(Click(Hot, "Water", "Item(Clone)(Clone)"));
        Assert.Equal(1, Items[ItemType.Bottle].count);
        Assert.Equal("1", InventoryHotPanel.Instance.itemsDictionary[ItemType.Bottle].countText.text);
    }

    [Fact]
    public void HotPanelTakesOnlyUsableItemsUpToItsSizeAndDropsThemWhenGone()
    {
        // Of the six dragged items, the hot bar accepts bow, bottle, well and floor; wood is
        // rejected and the doorway wall does not fit. Using up the bottle removes it from the hot
        // bar, which frees room for the wall.
        Play(LootAt(10, 10));
        Island.Run("call GameController GameController AddItems", OpenInventory);
        foreach (string name in new[] { "Wood", "Water", "Bow", "Floor", "Well", "Wall with Doorway" })
        {
            Island.Run(Drag(name));
        }
        Same(InventoryHotPanel.Instance.itemsDictionary.Keys, ItemType.Bow, ItemType.Bottle, ItemType.well, ItemType.BFloor);
        Assert.Null(GameObject.Find("WoodItem(Clone)(Clone)"));

        Island.Run(Click(Hot, "Water", "Item(Clone)(Clone)"), "wait 0.1");
        Assert.False(InventoryHotPanel.Instance.HaveItem(ItemType.Bottle));
        Island.Run(Drag("Wall with Doorway"));
        Assert.True(InventoryHotPanel.Instance.HaveItem(ItemType.BWallSWD));

        // Moving the bow into a box removes it from the hot bar, leaving 3 children.
        Island.Run("call FPSController WeaponController CloseInventory");
        Box("Iron 1", 8);
        Island.Run(LootAt(20, 0));
        Island.Run(Click(BoxMine, "Bow"), "wait 0.1");
        Assert.False(InventoryHotPanel.Instance.HaveItem(ItemType.Bow));
        Assert.Equal(3, InventoryHotPanel.Instance.transform.childCount);
    }

    [Fact]
    public void AnOpenPanelTakesItsFirstButton()
    {
        // The box canvas is activated directly. AddItemButton registers the given button instance
        // under its type in the panel's dictionary.
        Play("call Canvas/Game/Box GameObject SetActive true");
        InventoryPanel panel = IslandHost.Find(BoxMine).GetComponent<InventoryBackpackBox>();
        InventoryItem wood = InventoryBackpack.CreateItem(InventoryBackpack.Instance.itemPrefab, ItemType.Wood, 2);
        panel.AddItemButton(wood);
        Assert.Same(wood, panel.itemsDictionary[ItemType.Wood]);
    }
}

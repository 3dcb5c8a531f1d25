/*
 * Checks what survives between runs and how saving is timed. Plain Island.Start begins with fresh
 * prefs, while freshPrefs: false keeps the previous run's PlayerPrefs so a reload can be checked.
 * Most tests treat the presence of the "PPX" key as evidence that a save ran. Covered: autosave of
 * items, worn clothes, weapon durability, position and built boxes; the Saver's timer; clothes and
 * fists across restarts; jacket capacity; Replay; clearing builds; and the menu's money and ad
 * counting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// The same startup steps as LootTests.Play, with a shorter first wait, kept as an array and
    /// run after Start.
    /// </summary>
    static readonly string[] Play =
    {
        "wait 0.3", "call GameController GameController SwitchIntro false", "call GameController GameController OpenTutor",
        "call Canvas/Tutor GameObject SetActive false", "call GameController GameController SetPause false"
    };

    [Fact]
    public void AutosaveKeepsItemsClothesDurabilityPlaceAndBoxesForTheNextRun()
    {
        Island.Start("game");
        Island.Run(Play);
        // Loots wood, hat, axe and box; wears the hat and equips the axe; fires for 1 s to wear
        // the axe down; places the box at (5, 1, 5); opens it from (4, 1, 8) and moves the wood
        // in; then closes it and stands at (6, 2, 3).
        Island.Run("call GameController GameController LootTheItem Wood 4", "call GameController GameController LootTheItem YHat 1",
            "call GameController GameController LootTheItem Axe 1", "call GameController GameController LootTheItem BBox 1", "wait 0.2",
            "call \"Canvas/Game/Inventory/Backpack/HatItem(Clone)\" InventoryItem ItemClick",
            "call \"Canvas/Game/Inventory/Backpack/AxeItem(Clone)\" InventoryItem ItemClick",
            "move FPSController 0 1 -11.5", "call FPSController WeaponController SetFire true", "wait 1", "call FPSController WeaponController SetFire false",
            "move FPSController 5 1 5", "wait 0.2", "call \"Canvas/Game/Inventory/Backpack/BoxItem(Clone)\" InventoryItem ItemClick", "wait 0.3",
            "call Creator Creator CreateObj", "move FPSController 4 1 8", "wait 0.3", "call GameController GameController WantToLootTheItem", "wait 2",
            "call \"Canvas/Game/Box/Backpack/WoodItem(Clone)\" InventoryItem ItemClick", "call GameController GameController poot2backpack",
            "call Canvas/Game/Box GameObject SetActive false", "call GameController GameController SetPause false", "move FPSController 6 2 3");
        // Durability and the box's wood are captured here so the reloaded run can be compared
        // against them.
        float durability = GameController.Instance.weaponController.weapons[1].Durability;
        int wood = GameObject.Find("BBox(Clone)").GetComponent<LootItem>().whatToLoot.Single(i => i.type == ItemType.Wood).count;
        Assert.True(durability < 50);
        Assert.True(wood >= 4);
        Assert.False(PlayerPrefs.HasKey("PPX"));

        // After 60 s the autosave has written PPX as 6, the player's x. Three seconds later the
        // save indicator's fill is part-way, neither empty nor full.
        Island.Run("wait 60");
        Assert.Equal(6, PlayerPrefs.GetInt("PPX"));
        Island.Run("wait 3");
        float fill = GameController.Instance.GetComponent<Saver>().fillArea.fillAmount;
        Assert.InRange(fill, 0.01f, 0.99f);

        Island.Start("game", freshPrefs: false);
        Island.Run("wait 0.5");
        // The reload holds one Fists and one axe. The wood is in the box and the hat is worn, so
        // neither is in the bag, and the head slot is restored.
        Assert.Equal(1, Island.Count(ItemType.Fists));
        Assert.Equal(1, Island.Count(ItemType.Axe));
        Assert.Equal(0, Island.Count(ItemType.Wood));
        Assert.Equal(0, Island.Count(ItemType.YHat));
        Assert.Equal(ItemType.YHat, GameController.Instance.Slots[Slot.head]);
        Assert.Equal(ItemType.YHat, GameController.Instance.Head.Type);
        Assert.Equal(durability, GameController.Instance.weaponController.weapons[1].Durability);
        // The player comes back at x 6 and z 3 but with y 4, not 2. Day time resumes within 2 s of
        // the saved "daytime", and fullness is at most 1 below its saved value.
        Assert.Equal(new Vector3(6, 4, 3), GameObject.Find("FPSController").transform.position);
        Assert.False(GameController.Instance.intro.activeSelf);
        Assert.InRange(GameController.Instance.daynight.stime, PlayerPrefs.GetFloat("daytime"), PlayerPrefs.GetFloat("daytime") + 2);
        Assert.InRange(GameController.Instance.playerData.fulnessCurrent, PlayerPrefs.GetInt("Fullnes") - 1, 99);
        LootItem box = GameObject.Find("BBox(Clone)").GetComponent<LootItem>();
        // The rebuilt box stands at (4, 0.5, 8) and still holds the wood moved into it.
        Assert.Equal(new Vector3(4, 0.5f, 8), box.transform.position);
        Assert.Equal(wood, box.whatToLoot.Single(i => i.type == ItemType.Wood).count);
    }

    [Fact]
    public void SaverWaitsForItsTimeAndOnlyWhileSaving()
    {
        Island.Start("game");
        // With isSaving false, 1.5 s passes with no save. Once it is true, timeToSave 1 means
        // nothing is written at 0.6 s but a save exists by 1.2 s, and "bd0t" reads "Fists".
        Saver saver = GameController.Instance.GetComponent<Saver>();
        saver.isSaving = false;
        saver.timeToSave = 1;
        Island.Run("wait 1.5");
        Assert.False(PlayerPrefs.HasKey("PPX"));
        saver.isSaving = true;
        Island.Run("wait 0.6");
        Assert.False(PlayerPrefs.HasKey("PPX"));
        Island.Run("wait 0.6");
        Assert.True(PlayerPrefs.HasKey("PPX"));
        Assert.Equal("Fists", PlayerPrefs.GetString("bd0t"));
    }

    [Fact]
    public void ClothesTakenOffStayOffAndFistsDoNotPileUpOverRestarts()
    {
        Island.Start("game");
        Island.Run(Play);
        // Wears the hat and jacket, saves, takes the hat off through the head sprite and saves
        // again. Over two reloads, only the body slot stays filled, the hat sits once in the bag,
        // and Fists never doubles.
        Island.Run("call GameController GameController LootTheItem YHat 1", "call GameController GameController LootTheItem YBody 1", "wait 0.1",
            "call \"Canvas/Game/Inventory/Backpack/HatItem(Clone)\" InventoryItem ItemClick",
            "call \"Canvas/Game/Inventory/Backpack/JacketItem(Clone)\" InventoryItem ItemClick",
            "call GameController GameController SaveAllItems", "call Canvas/Game/Inventory/Head ArmoryItemSprite Onclick",
            "call GameController GameController SaveAllItems");

        for (int run = 0; run < 2; run++)
        {
            Island.Start("game", freshPrefs: false);
            Island.Run("wait 0.3", "call GameController GameController SaveAllItems");
            Assert.Equal(new[] { Slot.body }, GameController.Instance.Slots.Keys.ToArray());
            Assert.Equal(ItemType.Fists, GameController.Instance.Head.Type);
            Assert.Equal(1, Island.Count(ItemType.YHat));
            Assert.Equal(1, Island.Count(ItemType.Fists));
        }
    }

    [Fact]
    public void AWornJacketsBagSlotsHoldEveryKindAtTheNextRun()
    {
        Island.Start("game");
        Island.Run(Play);
        // The worn jacket raises capacity to 20. The 19 looted kinds plus Fists make 20 stacks,
        // all restored on the next run.
        Island.Run("call GameController GameController LootTheItem YBody 1", "wait 0.1", "call \"Canvas/Game/Inventory/Backpack/JacketItem(Clone)\" InventoryItem ItemClick");
        foreach (string kind in "Axe PickAxe Knife Club Bow FishingPole Meat FriedMeat Fish Bottle AntiRad HealPotion HealthPack FirstAidAdd CarrotSeed CornSeed SunflowerSeed Wood Stone".Split(' '))
        {
            Island.Run("call GameController GameController LootTheItem " + kind + " 1");
        }
        Island.Run("call GameController GameController SaveAllItems");

        Island.Start("game", freshPrefs: false);
        Island.Run("wait 0.3");
        Assert.Equal(20, GameController.Instance.playerData.InventoryMaxSize);
        Assert.Equal(20, InventoryBackpack.Instance.itemsDictionary.Count);
        Assert.Equal(1, Island.Count(ItemType.Stone));
    }

    [Fact]
    public void ReplayClearsTheGameAndLoadsItAnewAfterItsDelay()
    {
        Island.Start("game");
        Island.Run(Play);
        // Half a second after Replay, the old controller still holds 3 wood but PPX is already
        // cleared.
        Island.Run("call GameController GameController LootTheItem Wood 3", "call GameController GameController SaveAllItems",
            "call GameController GameController SetPause true", "call GameController GameController Replay", "wait 0.5");
        GameController old = GameController.Instance;
        Assert.Equal(3, Island.Count(ItemType.Wood));
        Assert.False(PlayerPrefs.HasKey("PPX"));

        // Half a second later there is a new controller: time scale is back to 1 despite the
        // earlier pause, the inventory is fresh with just Fists, and the tutorial stays hidden
        // when opened.
        Island.Run("wait 0.5");
        Assert.NotSame(old, GameController.Instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Island.Count(ItemType.Wood));
        Assert.Equal(1, Island.Count(ItemType.Fists));
        Assert.False(PlayerPrefs.HasKey("item18"));
        Island.Run("call GameController GameController SwitchIntro false", "call GameController GameController OpenTutor");
        Assert.False(GameController.Instance.tutor.activeSelf);
    }

    [Fact]
    public void ClearedBuildsAreNotRebuilt()
    {
        Island.Start("game");
        Island.Run(Play);
        // SaveAllBuilds records the placed box as "BBox" under "bd1t". ClearAllBuilds removes its
        // keys, so the next run rebuilds no box.
        Island.Run("call GameController GameController LootTheItem BBox 1", "move FPSController 5 1 5", "wait 0.2",
            "call \"Canvas/Game/Inventory/Backpack/BoxItem(Clone)\" InventoryItem ItemClick", "wait 0.3", "call Creator Creator CreateObj",
            "call GameController BuildSaver SaveAllBuilds");
        Assert.Equal("BBox", PlayerPrefs.GetString("bd1t"));
        Island.Run("call GameController BuildSaver ClearAllBuilds");
        Assert.False(PlayerPrefs.HasKey("bd1t") || PlayerPrefs.HasKey("bd1x") || PlayerPrefs.HasKey("bd1Lenght"));

        Island.Start("game", freshPrefs: false);
        Island.Run("wait 0.5");
        Assert.Null(GameObject.Find("BBox(Clone)"));
    }

    [Fact]
    public void MenuStartsTheGameLinksOutAndShowsAnAdOnEverySecondReturn()
    {
        Island.Start("menu");
        // Both link buttons log an OpenURL line carrying their address.
        string links = Island.Output("wait 0.2", "call Menu MenuManager OpenGameURL https://example.com/games", "call Menu/YouTube ButtonYouTube OpenUrlYouTube");
        Assert.Contains("OpenURL: https://example.com/games", links);
        Assert.Contains("OpenURL: https://www.youtube.com/", links);

        Island.Run("call Menu MenuManager LoadLevel game", "wait 0.3");
        // LoadMenu stores the money and counts returns in ADS_EXITTOMENU: the first return shows
        // no ad and the second shows one. The money is loaded back in the next game.
        GameController.Instance.playerController.money = 450;
        string first = Island.Output("call GameController GameController LoadMenu", "wait 0.2");
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Equal(450, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("ADS_EXITTOMENU"));
        Assert.DoesNotContain("Ad shown", first);

        Island.Run("call Menu MenuManager LoadLevel game", "wait 0.3");
        Assert.Equal(450, GameController.Instance.playerController.money);
        string second = Island.Output("call GameController GameController LoadMenu", "wait 0.2");
        Assert.Equal(2, PlayerPrefs.GetInt("ADS_EXITTOMENU"));
        Assert.Contains("Ad shown now", second);
    }
}

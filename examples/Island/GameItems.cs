// The game scene's prefabs (kept under the inactive root "Prefabs"), ItemsSetup's item table and its recipes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static ItemUsingType;
using static itemsGrade;

public static partial class IslandScenes
{
    /// <summary>
    /// Templates filled in by Prefabs. BuildGame calls Prefabs before Player and World, which read
    /// arrowPrefab and pinePrefab, and before it hands videoPrefab to the game controller, so these
    /// stay null until then.
    /// </summary>
    static GameObject itemPrefab, recipePrefab, arrowPrefab, videoPrefab, pinePrefab;
    /// <summary>
    /// Maps each building item type to its template object. Stat looks every item type up here, so
    /// Prefabs must run before Items; with the field still null, the TryGetValue in Stat would
    /// throw.
    /// </summary>
    static Dictionary<ItemType, GameObject> buildings;

    /// <summary>
    /// Pairs each building item type with its display name. The table drives both the building
    /// templates made in Prefabs and the placeable entries appended to setup.others in Items, so a
    /// type added here gets both. Each type may appear only once, because ToDictionary throws on a
    /// duplicate key.
    /// </summary>
    static readonly (ItemType, string)[] buildingNames =
    {
        (ItemType.Campfire, "Campfire"), (ItemType.Boat, "Boat"), (ItemType.well, "Well"), (ItemType.BBed, "Bed"), (ItemType.BBox, "Box"),
        (ItemType.BFloor, "Floor"), (ItemType.BMetalTrap, "Metal Trap"), (ItemType.BRoof, "Roof"), (ItemType.BStair, "Stair"),
        (ItemType.BTable, "Big Table"), (ItemType.BTableA, "Chemistry Table"), (ItemType.BTableB, "Workshop"), (ItemType.BTableM, "Table"),
        (ItemType.BTableS, "Small Table"), (ItemType.BTableW, "Weapon Table"), (ItemType.BTorch, "Torch"), (ItemType.BWall, "Wall"),
        (ItemType.BWallSWD, "Wall with Doorway"), (ItemType.BWallWD, "Door"), (ItemType.BWallWW, "Window")
    };

    /// <summary>
    /// Builds the shared templates as children of the prefabs root, which BuildGame assigns just
    /// before calling this.
    /// </summary>
    static void Prefabs()
    {
        itemPrefab = Go("Item", prefabs);
        itemPrefab.AddComponent<Image>();
        itemPrefab.AddComponent<CanvasGroup>();
        itemPrefab.AddComponent<Button>();
        // The InventoryItem is kept in a local so that the Name label's InventoryItemNameRes,
        // added below, can point back at it.
        InventoryItem item = itemPrefab.AddComponent<InventoryItem>();
        itemPrefab.AddComponent<InventoryDragHandler>();
        Img(itemPrefab, "Icon");
        Label(itemPrefab, "Count");
        Label(itemPrefab, "Name").gameObject.AddComponent<InventoryItemNameRes>().inv = item;

        recipePrefab = Btn(prefabs, "Recipe");
        recipePrefab.AddComponent<RecipeItem>();
        Label(recipePrefab, "Label");

        arrowPrefab = Go("ArrowPrefab", prefabs);
        GameObject arrow = Go("Arrow", arrowPrefab);
        // In the template the arrow's collider is off, its body is kinematic and its push is
        // disabled, so it stays still where it lies.
        Box(arrow, 0.1f, 0.1f, 0.8f).enabled = false;
        arrow.AddComponent<Rigidbody>().isKinematic = true;
        ConstantForce force = arrow.AddComponent<ConstantForce>();
        // relativeForce acts in the arrow's own space, so the push of 40 follows its local z axis
        // whichever way it points.
        force.relativeForce = new Vector3(0, 0, 40);
        force.enabled = false;
        arrow.AddComponent<Arrow>();

        videoPrefab = Go("RewardedVideo", prefabs);
        videoPrefab.AddComponent<GBNHZshowReward>();

        // Tree returns the TreeController, and only its GameObject is kept. The pine template
        // drops 3 Wood and is later handed to the Forest's ChangeObjectToPrefab.
        pinePrefab = Tree("Pine", prefabs, 0, 2, 0, "Wood 3").gameObject;

        // Creates one template per buildingNames entry, keyed by its type. The display names are
        // not used here.
        buildings = buildingNames.ToDictionary(b => b.Item1, b => Building(b.Item1, prefabs));
    }

    /// <summary>
    /// Creates an object named after the type, with an empty mesh of the same name, a MeshRenderer
    /// and a 2x2x2 box, then adds behaviour for the type. The same method makes the templates at
    /// the origin under prefabs and the placed objects in World at given local positions.
    /// </summary>
    static GameObject Building(ItemType type, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = Go(type.ToString(), parent, x, y, z);
        MeshFilter mesh = go.AddComponent<MeshFilter>();
        mesh.sharedMesh = new Mesh { name = type.ToString() };
        go.AddComponent<MeshRenderer>();
        // The last argument is true only for Campfire, BBed, BBox, well, BMetalTrap and Boat, and
        // false for every other building.
        BoxCollider box = Box(go, 2, 2, 2, type == ItemType.Campfire || type == ItemType.BBed || type == ItemType.BBox
            || type == ItemType.well || type == ItemType.BMetalTrap || type == ItemType.Boat);
        go.AddComponent<ReferenceOnMeshFilter>().Mesh = mesh;
        // Types without a case here, such as walls, floors, tables, roof and stair, keep only the
        // mesh, renderer and box.
        switch (type)
        {
            case ItemType.Campfire:
                // The campfire's box is widened to 6x2x6. Its CraftArea uses RecipeList.Cook, the
                // list that holds the FriedMeat and HealPotion recipes in Items.
                box.size = new Vector3(6, 2, 6);
                go.AddComponent<CraftArea>().recList = RecipeList.Cook;
                go.AddComponent<CraftingObject>().currentType = ItemType.Campfire;
                break;
            case ItemType.BBed:
                go.AddComponent<Sleeping>();
                break;
            case ItemType.BBox:
                // The storage box is tagged Loot like the loot spots. It is not destroyed when
                // emptied, is marked as owned, and holds up to 10.
                go.tag = "Loot";
                LootItem loot = go.AddComponent<LootItem>();
                loot.doDestroyObject = false;
                loot.own = true;
                loot.MaxSize = 10;
                break;
            case ItemType.well:
                go.tag = "Loot";
                // The well is also a Loot-tagged LootItem, but flagged as water.
                go.AddComponent<LootItem>().IsWater = true;
                break;
            case ItemType.BMetalTrap:
                // The trap gets a kinematic body and two empty children, Jaw1 and Jaw2, whose
                // transforms it is given as p1 and p2.
                go.AddComponent<Rigidbody>().isKinematic = true;
                Trap trap = go.AddComponent<Trap>();
                trap.p1 = Go("Jaw1", go).transform;
                trap.p2 = Go("Jaw2", go).transform;
                break;
            case ItemType.Boat:
                // The boat's box is stretched to 2x2x4 along z. Its body has drag 1, and its seat
                // is a child 1 unit up that VehicleBoat uses as playerPlace.
                box.size = new Vector3(2, 2, 4);
                go.AddComponent<Rigidbody>().drag = 1;
                go.AddComponent<VehicleBoat>().playerPlace = Go("Seat", go, 0, 1, 0).transform;
                go.AddComponent<SimpleRotate>();
                break;
            case ItemType.BTorch:
                // The torch's Flame child is handed to SetOff as the object it controls.
                go.AddComponent<SetOff>().setObject = Go("Flame", go);
                break;
        }
        return go;
    }

    /// <summary>
    /// Makes a tree-like resource: tagged Tree, on layer 8, with a 1x4x1 box and a TreeController.
    /// Its loot is a recipe parsed from the spec, so "Wood 3" gives one ingredient, Wood x3.
    /// </summary>
    static TreeController Tree(string name, GameObject parent, float x, float y, float z, string loot)
    {
        GameObject go = Go(name, parent, x, y, z);
        go.tag = "Tree";
        go.layer = 8;
        Box(go, 1, 4, 1);
        TreeController tree = go.AddComponent<TreeController>();
        tree.loot = new CraftingRecipe { ingredients = Stacks(loot) };
        return tree;
    }

    /// <summary>
    /// Builds a bot with a body, a 1x1.5x2 box, audio, a Model child with an Animator, and a health
    /// bar of three children. It then configures the component T chosen by the caller,
    /// BotController or HumanoidBotController. The caller decides whether the result is a live bot
    /// or a spawn template by passing island or prefabs as parent.
    /// </summary>
    static GameObject Animal<T>(GameObject parent, string name, BotType type, BotAggressiveness mood, int health, string bonus) where T : BotController
    {
        GameObject go = Go(name, parent);
        go.tag = "Animal";
        go.AddComponent<Rigidbody>();
        Box(go, 1, 1.5f, 2);
        go.AddComponent<AudioSource>();
        GameObject model = Go("Model", go);
        model.AddComponent<Animator>();
        GameObject bar = Go("HealthBar", go, 0, 2, 0);
        BotHealthBar healthBar = bar.AddComponent<BotHealthBar>();
        healthBar.barRenderer = Go("Bar", bar).AddComponent<MeshRenderer>();
        healthBar.barIndicatorTransform = Go("Indicator", bar).transform;
        healthBar.barBackTransform = Go("Back", bar).transform;
        T bot = go.AddComponent<T>();
        bot.Type = type;
        bot.BehaviourType = mood;
        bot.HealthMax = health;
        // Only fish bots run without animation.
        bot.WithAnimation = type != BotType.Fish;
        bot.AnimationObject = model;
        bot.AttackingPlace = go;
        // Every bot gets a follow distance of 20 and 5 damage. Only type, mood, health and bonus
        // differ between callers.
        bot.DistanceToFollow = 20;
        bot.Damage = 5;
        // The bonus is split on single spaces and each word is parsed as an ItemType, so "Meat
        // Leather" gives [Meat, Leather]. Enum.Parse throws on a name that is not an ItemType,
        // including the empty word that an empty string or a double space would produce.
        bot.BonusItems = bonus.Split(' ').Select(Enum.Parse<ItemType>).ToArray();
        // Clip names are the bot name plus a suffix, for example "BearAttack", "BearGetHit" and
        // "BearDeath".
        bot.SoundAttack = Clip(name + "Attack");
        bot.SoundGetHit = Clip(name + "GetHit");
        bot.SoundDeath = Clip(name + "Death");
        return go;
    }

    /// <summary>
    /// Reads alternating name and count words. "Wood 2 Stone 1" gives Wood x2 and Stone x1. Empty
    /// entries are dropped, so extra spaces are harmless, and an empty spec gives an empty array.
    /// Length / 2 rounds down, so a trailing name with no count is ignored. int.Parse throws on a
    /// count that is not a number.
    /// </summary>
    static CraftingIngredient[] Stacks(string spec)
    {
        string[] s = spec.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return Enumerable.Range(0, s.Length / 2).Select(i => new CraftingIngredient { type = Enum.Parse<ItemType>(s[2 * i]), count = int.Parse(s[2 * i + 1]) }).ToArray();
    }

    /// <summary>
    /// Fills the fields every item shares and returns the same object, typed as its own subclass,
    /// so Food and Clothes get back FoodStats and ClothesStats. The sprite is a new empty one named
    /// after the type.
    /// </summary>
    static T Stat<T>(T stats, ItemType type, string name, ItemUsingType use, itemsGrade grade) where T : ItemStats
    {
        stats.type = type;
        stats.itemName = name;
        stats.usingType = use;
        stats.Grade = grade;
        stats.inventoryItemSprite = new Sprite { name = type.ToString() };
        // TryGetValue writes into the field directly: it gets the building template for building
        // types and null for all other items.
        buildings.TryGetValue(type, out stats.prefab);
        return stats;
    }

    /// <summary>
    /// The bullet type defaults to Fists. In the tables only Bow (Arrow) and the Sword entry named
    /// "Flare Gun" (Oil) pass a different one.
    /// </summary>
    static ItemStats Item(ItemType type, string name, ItemUsingType use, itemsGrade grade, ItemType bullet = ItemType.Fists)
    {
        return Stat(new ItemStats { bullettype = bullet }, type, name, use, grade);
    }

    static FoodStats Food(ItemType type, string name, itemsGrade grade, int health, int energy, int fulness, int oxygen, int water)
    {
        // Every food item uses Eat. The five amounts follow the parameter order health, energy,
        // fulness, oxygen, water, so Fried Meat's 10, 10, 35, 0, 0 restores 10 health, 10 energy
        // and 35 fulness.
        return Stat(new FoodStats { healingAmount = health, energyAmount = energy, fulnessAmount = fulness, oxygenAmount = oxygen, waterAmount = water }, type, name, Eat, grade);
    }

    static ClothesStats Clothes(ItemType type, string name, Slot slot, int health, int energy, int warm, int warmCoaf, int bag, float resistance)
    {
        // Every piece of clothing is set to Wear and Rare; only the slot and bonuses vary.
        return Stat(new ClothesStats { slot = slot, AddHealth = health, AddEnergy = energy, AddWarm = warm, WarmCoaf = warmCoaf, BagSlotAdd = bag, Resistance = resistance },
            type, name, Wear, Rare);
    }

    static CraftingRecipe Recipe(RecipeList list, ItemType result, string ingredients, int level = 1, params ItemType[] tools)
    {
        // Ingredients come from Stacks, and tools are passed as params. For example, the PickAxe
        // recipe needs Wood x2 and Stone x2, level 1, and an Axe among needItems.
        return new CraftingRecipe { recList = list, result = result, ingredients = Stacks(ingredients), LvlNeed = level, needItems = tools };
    }

    /// <summary>
    /// Fills the ItemsSetup tables: weapons, foods, clothes, other items and recipes. It relies on
    /// buildings, so it must follow Prefabs.
    /// </summary>
    static void Items(ItemsSetup setup)
    {
        setup.weapons = new[]
        {
            Item(ItemType.Fists, "Fists", Equip, Map), Item(ItemType.Axe, "Axe", Equip, Rare), Item(ItemType.PickAxe, "Pick Axe", Equip, Rare),
            Item(ItemType.Knife, "Knife", Equip, Rare), Item(ItemType.Club, "Stone Axe", Equip, Normal), Item(ItemType.Bow, "Bow", Equip, Rare, ItemType.Arrow),
            Item(ItemType.FishingPole, "Fishing Pole", Equip, Rare), Item(ItemType.Sword, "Flare Gun", Equip, Rare, ItemType.Oil)
        };
        setup.foods = new[]
        {
            Food(ItemType.Meat, "Meat", Low, 0, 0, 15, 0, 0), Food(ItemType.FriedMeat, "Fried Meat", Normal, 10, 10, 35, 0, 0),
            Food(ItemType.Fish, "Fish", Low, 0, 0, 15, 0, 5), Food(ItemType.Bottle, "Water", Low, 0, 0, 0, 0, 40),
            Food(ItemType.AntiRad, "Anti Rad", Rare, 5, 0, 0, 0, 0), Food(ItemType.HealPotion, "Heal Potion", Rare, 50, 0, 0, 0, 0),
            Food(ItemType.HealthPack, "Health Pack", Rare, 30, 0, 0, 0, 0), Food(ItemType.FirstAidAdd, "First Aid", Rare, 40, 10, 0, 0, 0),
            Food(ItemType.CarrotSeed, "Carrot", Normal, 0, 5, 5, 0, 5), Food(ItemType.CornSeed, "Corn", Normal, 0, 5, 8, 0, 0),
            Food(ItemType.SunflowerSeed, "Sunflower", Normal, 0, 8, 3, 0, 0)
        };
        setup.clothes = new[]
        {
            Clothes(ItemType.YHat, "Hat", Slot.head, 0, 0, 10, 1, 0, 0.05f), Clothes(ItemType.YBody, "Jacket", Slot.body, 20, 0, 20, 2, 5, 0.1f),
            Clothes(ItemType.YHands, "Gloves", Slot.hand, 0, 10, 5, 1, 0, 0.05f)
        };
        // Raw materials use NotSet. Each buildingNames entry is then appended as a Use item at
        // grade Map, carrying its building template through Stat. Only BWall gets
        // buildMode.OnlyFloorCraft; every other building is Normal.
        setup.others = new[]
        {
            Item(ItemType.Arrow, "Arrow", NotSet, Normal), Item(ItemType.Oil, "Flare", NotSet, Rare), Item(ItemType.Wood, "Wood", NotSet, Low),
            Item(ItemType.Stone, "Stone", NotSet, Low), Item(ItemType.Stick, "Stick", NotSet, Low), Item(ItemType.Fiber, "Fiber", NotSet, Low),
            Item(ItemType.Flint, "Flint", NotSet, Low), Item(ItemType.Flower, "Flower", NotSet, Low), Item(ItemType.Iron, "Iron", NotSet, Normal),
            Item(ItemType.Charcoal, "Charcoal", NotSet, Normal), Item(ItemType.Leather, "Leather", NotSet, Normal), Item(ItemType.AnimalSkin, "Animal Skin", NotSet, Normal)
        }.Concat(buildingNames.Select(b => Stat(new ItemStats { buildMode = b.Item1 == ItemType.BWall ? buildMode.OnlyFloorCraft : buildMode.Normal }, b.Item1, b.Item2, Use, Map)))
        .ToArray();
        // Both Cook recipes list Campfire as a needed item, matching the campfire's CraftArea that
        // offers RecipeList.Cook. The Bow and Bed recipes need level 2.
        setup.recipes = new[]
        {
            Recipe(RecipeList.Main, ItemType.Axe, "Wood 2 Stone 1"), Recipe(RecipeList.Main, ItemType.PickAxe, "Wood 2 Stone 2", 1, ItemType.Axe),
            Recipe(RecipeList.Main, ItemType.Campfire, "Wood 3 Flint 1"), Recipe(RecipeList.Main, ItemType.Bow, "Wood 2 Fiber 3", 2),
            Recipe(RecipeList.Main, ItemType.Arrow, "Stick 1 Flint 1"), Recipe(RecipeList.Main, ItemType.FishingPole, "Stick 2 Fiber 2"),
            Recipe(RecipeList.Main, ItemType.BFloor, "Wood 4", 1, ItemType.Axe), Recipe(RecipeList.Main, ItemType.BWall, "Wood 4", 1, ItemType.Axe),
            Recipe(RecipeList.Main, ItemType.BBox, "Wood 6"), Recipe(RecipeList.Main, ItemType.BBed, "Wood 4 Fiber 4 Leather 2", 2),
            Recipe(RecipeList.Main, ItemType.YHat, "Leather 2 Fiber 1"),
            Recipe(RecipeList.Cook, ItemType.FriedMeat, "Meat 1", 1, ItemType.Campfire), Recipe(RecipeList.Cook, ItemType.HealPotion, "Flower 2 Bottle 1", 1, ItemType.Campfire)
        };
    }
}

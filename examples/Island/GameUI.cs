// The game scene's Canvas: the playing screen, the inventory with crafting, shop and map, the box panel and the overlays.
using UnityEngine;
using UnityEngine.UI;

public static partial class IslandScenes
{
    /// <summary>
    /// Builds the game scene's UI tree under canvas and hands each new widget to the controllers
    /// and components that drive it. The child names passed here make up the paths that the tests
    /// and host commands look up, such as Canvas/Game/Playing/ScreenItem/Percent or
    /// Canvas/Game/Inventory/Details/Craft/Label, so renaming a child breaks those lookups. The
    /// playing, inventory and box panels receive their widgets in that order, and the overlays go
    /// straight under canvas.
    /// </summary>
    static void Interface(GameObject canvas, GameObject game, GameObject playing, GameObject inventory, RecipesWindow recipes, LootJournal journal)
    {
        canvas.AddComponent<Canvas>();
        gc.ScreenGameGUI = game;
        // The chained assignment gives both controllers the same panel object, so each one sees a
        // change made through the other.
        gc.plaingpanel = wc.playingPanel = playing;
        gc.inventorypanel = wc.inventoryPanel = inventory;

        gc.lootJournal = journal;
        Label(journal.gameObject, "Text");
        // The images are nested: the Icon image sits inside a Frame image, and only the inner Icon
        // is kept as ImageRes.
        journal.ImageRes = Img(Img(journal.gameObject, "Frame").gameObject, "Icon");
        data.barHealth = Bar(playing, "Health");
        data.barEnergy = Bar(playing, "Energy");
        data.barFulness = Bar(playing, "Fulness");
        data.barWater = Bar(playing, "Water");
        data.barWarm = Bar(playing, "Warm");
        data.barOxygen = Bar(playing, "Oxygen");
        // The oxygen bar's object is also stored on its own and becomes the only entry of the
        // underwater camera's list.
        data.goBarOxygen = data.barOxygen.gameObject;
        data.underwaterCamera.barOxygenObjects = new[] { data.goBarOxygen };
        data.WeaponStats = Label(playing, "WeaponStats");
        data.ArmorStats = Label(playing, "ArmorStats");
        // ScreenItem and WeaponsStrenght share one object. The tests call WeaponsStrenght at
        // Canvas/Game/Playing/ScreenItem and read the result from its Percent label.
        GameObject screen = Go("ScreenItem", playing);
        ScreenItem item = screen.AddComponent<ScreenItem>();
        item.ToolImage = Img(screen, "Tool");
        item.FillArea = Img(screen, "Fill");
        item.PercentText = Label(screen, "Percent");
        WeaponsStrenght strength = screen.AddComponent<WeaponsStrenght>();
        strength.WC = wc;
        strength.screenItem = item;
        GameObject hot = Go("HotPanel", playing);
        hot.AddComponent<GridLayoutGroup>();
        hot.AddComponent<InventoryHotPanel>();
        gc.btnLoot = Btn(playing, "Loot", false);
        gc.btnSleep = Btn(playing, "Sleep", false);
        // The player must already carry a SearchWater component here, because the button is stored
        // on it.
        player.GetComponent<SearchWater>().collectWaterButton = Btn(playing, "CollectWater", false);
        gc.btnCreator = Btn(playing, "Build");
        gc.btnCreatorCancel = Btn(playing, "CancelBuild");
        gc.Slider = Go("Rotation", playing);
        gc.Slider.AddComponent<Slider>();
        gc.cooldown = Img(playing, "Cooldown", false).gameObject;
        // The arrow starts hidden, and its RectTransform and Image are added here one by one.
        gc.cooldownArrow = Hidden("CooldownArrow", playing);
        gc.cooldownArrow.AddComponent<RectTransform>();
        gc.cooldownArrow.AddComponent<Image>();
        gc.dayNightIndicator = Go("DayNight", playing).AddComponent<RectTransform>();
        gc.dayCounter = Label(playing, "Day");
        // The XP label's TextXP component is linked to the XPBar image through ind.
        Label(playing, "XP").gameObject.AddComponent<TextXP>().ind = Img(playing, "XPBar");
        Label(playing, "Level").gameObject.AddComponent<TextLevel>();
        Label(playing, "Scores").gameObject.AddComponent<ScoresText>();
        // A Saver must already sit on the same object as gc. Its indicator is the save image's own
        // object.
        Saver saver = gc.GetComponent<Saver>();
        saver.fillArea = Img(playing, "Save");
        saver.indicator = saver.fillArea.gameObject;
        // The fishing timer's circle starts hidden, and the fill image is a child of that circle
        // rather than of the timer.
        ClockWiseFillArea fishing = Go("FishingTimer", playing).AddComponent<ClockWiseFillArea>();
        fishing.parent = Hidden("Circle", fishing.gameObject);
        fishing.fillArea = Img(fishing.parent, "Fill");
        // The resource health bar also starts hidden, and its Fill image is its own child.
        gc.healthBarForResources = Hidden("ResourceHealth", playing).AddComponent<HealthBarResources>();
        gc.healthBarForResources.bar = Img(gc.healthBarForResources.gameObject, "Fill");

        // The backpack, the box's pack and the box's own backpack are all given the same
        // itemPrefab.
        GameObject backpack = Go("Backpack", inventory);
        backpack.AddComponent<GridLayoutGroup>();
        backpack.AddComponent<InventoryBackpack>().itemPrefab = itemPrefab;
        Go("Equipped", inventory).AddComponent<InventoryEquipped>();
        Go("Slot", inventory).AddComponent<InventorySlot>();
        // Each clothes slot pairs a child named after a body part with a Slot value. The enum
        // values lags and steps pair with the Legs and Boots children.
        gc.Head = ClothesSlot(inventory, "Head", Slot.head);
        gc.Body = ClothesSlot(inventory, "Body", Slot.body);
        gc.Hands = ClothesSlot(inventory, "Hands", Slot.hand);
        gc.Lags = ClothesSlot(inventory, "Legs", Slot.lags);
        gc.Steps = ClothesSlot(inventory, "Boots", Slot.steps);
        // The recipes window gets its prefab, a Grid child whose children are the listed recipes,
        // and data. The tests find each listed recipe at Recipes/Grid/<name>Recipe(Clone).
        recipes.recipeItemPrefab = recipePrefab;
        recipes.recipesGridTrf = Go("Grid", recipes.gameObject).transform;
        recipes.pdata = data;
        GameObject scroll = Go("Scrollbar", recipes.gameObject);
        scroll.AddComponent<Scrollbar>();
        scroll.AddComponent<ScrollSizeChange>();
        // The tab images go in the order Main, Cook, so tab index 1 is Cook. The active and
        // inactive sprites are bare sprites known only by their names, TabActive and TabInactive,
        // which the tests compare.
        GameObject tabs = Go("Tabs", recipes.gameObject);
        CraftButtonSwicth tab = tabs.AddComponent<CraftButtonSwicth>();
        tab.buttons_Image = new[] { Img(tabs, "Main"), Img(tabs, "Cook") };
        tab.ActiveImage = new Sprite { name = "TabActive" };
        tab.InActiveImage = new Sprite { name = "TabInactive" };
        // CraftButton is the Craft button's Image, whose colour the tests read, and the button's
        // text sits in its child Label.
        GameObject card = Go("Details", inventory);
        RecipeDetails details = card.AddComponent<RecipeDetails>();
        details.icon = Img(card, "Icon");
        details.Recname = Label(card, "Name");
        details.CraftButton = Btn(card, "Craft").GetComponent<Image>();
        details.CraftButtonText = Label(details.CraftButton.gameObject, "Label", "Craft");
        details.AttText = Label(card, "Warning", "Inventory is full");
        details.soundCraft = card.AddComponent<AudioSource>();
        // Exactly five ingredient rows are made, Ingredient1 to Ingredient5, each with an Icon
        // image and a Count label.
        for (int i = 1; i <= 5; i++)
        {
            IngredientItem ingredient = Go("Ingredient" + i, card).AddComponent<IngredientItem>();
            ingredient.icon = Img(ingredient.gameObject, "Icon");
            ingredient.countText = Label(ingredient.gameObject, "Count");
        }
        gc.CookButton = Btn(inventory, "Cook");
        // Two shop entries are made: BuyWood with count 5 and cost 50, and BuyArrows with count 5
        // and cost 100.
        GameObject shop = Go("Shop", inventory);
        Shop(shop, "BuyWood", ItemType.Wood, 5, 50);
        Shop(shop, "BuyArrows", ItemType.Arrow, 5, 100);
        GameObject map = Go("Map", inventory);
        // The map's icons are the two travel rock images, in the order TravelRock1, TravelRock2.
        // Only Part1 and Fog1 are kept, in mapPart and mapFog.
        map.AddComponent<TravelRockMap>().icons = new[] { Img(map, "TravelRock1").gameObject, Img(map, "TravelRock2").gameObject };
        mapPart = Img(map, "Part1", false).gameObject;
        mapFog = Img(map, "Fog1").gameObject;
        Go("PlayerMarker", map).AddComponent<MapaPosition>();

        // The box panel sits under game rather than inventory. Its Backpack child has the same
        // name as the inventory's backpack but its own path, Canvas/Game/Box/Backpack, and its own
        // InventoryBackpackBox component.
        GameObject box = Go("Box", game);
        gc.boxpanel = wc.BoxPanel = box;
        GameObject pack = Go("BoxPack", box);
        pack.AddComponent<GridLayoutGroup>();
        pack.AddComponent<BoxPack>().itemPrefab = itemPrefab;
        GameObject mine = Go("Backpack", box);
        mine.AddComponent<GridLayoutGroup>();
        mine.AddComponent<InventoryBackpackBox>().itemPrefab = itemPrefab;
        Label(box, "Counter").gameObject.AddComponent<BoxCounter>();
        // The full-inventory notice is made and then switched off at once, so it starts hidden.
        gc.inventoryIsFullInfo = Label(game, "YourInventoryIsFull", "Your inventory is full").gameObject;
        gc.inventoryIsFullInfo.SetActive(false);

        // The overlays are children of canvas itself, outside game, and each one is made with
        // Hidden.
        gc.intro = Hidden("Intro", canvas);
        Btn(gc.intro, "Play");
        gc.tutor = Hidden("Tutor", canvas);
        Btn(gc.tutor, "Close");
        gc.ScreenLose = Hidden("Lose", canvas);
        Btn(gc.ScreenLose, "NewLife");
        Btn(gc.ScreenLose, "Replay");
        gc.textToNewLife = Label(gc.ScreenLose, "ToNewLife");
        gc.ScreenWin = Hidden("Win", canvas);
        Btn(gc.ScreenWin, "Replay");
        gc.joy = Go("Joystick", canvas);
        gc.joy.AddComponent<Canvas>();
        gc.joystickImage = Img(gc.joy, "Knob");
        // Scaling the exit button to zero keeps it out of sight while the object itself stays
        // active.
        GameObject exit = gc.buttonExitFromVehicle = Btn(canvas, "ButtonExitFromVehicle");
        exit.transform.localScale = Vector3.zero;
        exit.AddComponent<ButtonBoat>();
        gc.textSleeping = Label(canvas, "Sleeping", "Sleeping...").gameObject;
        gc.textSleeping.SetActive(false);
        gc.faderBlack1 = Img(canvas, "FaderBlack1");
        gc.faderBlack2 = Img(canvas, "FaderBlack2");
        // Both black faders start at alpha 0, fully transparent.
        gc.faderBlack1.color = gc.faderBlack2.color = new Color(0, 0, 0, 0);
        gc.simpleFader = Img(canvas, "Fader").gameObject.AddComponent<SimpleFader>();
        data.redEffectAnimator = Img(canvas, "RedEffect").gameObject.AddComponent<Animator>();
        // ShowHide sits on the canvas. It gets the inventory and box panels as its menu, plus the
        // CloseMenu and MainMenu buttons.
        ShowHide menuButtons = canvas.AddComponent<ShowHide>();
        menuButtons.menu = new[] { inventory, box };
        menuButtons.btn1 = Btn(canvas, "CloseMenu", false);
        menuButtons.btn2 = Btn(canvas, "MainMenu", false);
    }

    /// <summary>
    /// Builds one stat bar with Back and Fill images and a Value label under a child named name.
    /// For example, Bar(playing, "Health") gives Playing/Health/Fill. It returns the StatBar so the
    /// caller can store it.
    /// </summary>
    static StatBar Bar(GameObject parent, string name)
    {
        GameObject go = Go(name, parent);
        StatBar bar = go.AddComponent<StatBar>();
        bar.BarBack = Img(go, "Back").gameObject;
        bar.BarIndicator = Img(go, "Fill").gameObject;
        bar.textIndicator = Label(go, "Value");
        return bar;
    }

    /// <summary>
    /// Makes a clothes slot whose placeholder sprite is named Empty plus the child name, for
    /// example EmptyHead for the Head slot. The tests expect that name back after the item is taken
    /// off.
    /// </summary>
    static ArmoryItemSprite ClothesSlot(GameObject parent, string name, Slot slot)
    {
        Image image = Img(parent, name);
        image.sprite = new Sprite { name = "Empty" + name };
        ArmoryItemSprite clothes = image.gameObject.AddComponent<ArmoryItemSprite>();
        clothes.slot = slot;
        return clothes;
    }

    /// <summary>
    /// Adds one shop entry under shop and hands it gc. Its sprite is a bare sprite named after the
    /// item type, for example Wood.
    /// </summary>
    static void Shop(GameObject shop, string name, ItemType type, int count, int cost)
    {
        GameObject go = Go(name, shop);
        BuyResource buy = go.AddComponent<BuyResource>();
        buy.gc = gc;
        buy.imgRes = Img(go, "Icon");
        buy.txtRes = Label(go, "Name");
        buy.txtCount = Label(go, "Count");
        buy.txtCost = Label(go, "Cost");
        buy.itemt = type;
        buy.count = count;
        buy.cost = cost;
        buy.sp = new Sprite { name = type.ToString() };
    }
}

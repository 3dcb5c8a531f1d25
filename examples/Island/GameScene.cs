// The "game" scene: the player with the camera and weapons, the game controller, the sky, and the island with one of each thing.
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

public static partial class IslandScenes
{
    /// <summary>
    /// Shared between the partial-class builders. BuildGame and Player assign prefabs, sounds,
    /// player, gc, data and wc, and the helpers called afterwards (Prefabs, Animal, World) read
    /// them, so BuildGame's call order matters.
    /// </summary>
    static GameObject prefabs, sounds, player, mapPart, mapFog;
    static GameController gc;
    static PlayerData data;
    static WeaponController wc;

    /// <summary>
    /// Builds the whole scene in one pass. The order matters: the roots first, then the controller,
    /// templates and item tables, then the player, the interface and finally the world, which looks
    /// up objects the earlier steps created by name.
    /// </summary>
    static void BuildGame()
    {
        prefabs = Hidden("Prefabs", null);
        sounds = Go("Sounds");
        player = Go("FPSController", null, 0, 1, 0);
        GameObject canvas = Go("Canvas");
        GameObject game = Go("Game", canvas);
        GameObject playing = Go("Playing", game);
        GameObject inventory = Go("Inventory", game);
        // Start runs in the order the behaviours were made: these two start before GameController.Start closes the inventory.
        RecipesWindow recipes = Go("Recipes", inventory).AddComponent<RecipesWindow>();
        LootJournal journal = Go("Journal", playing).AddComponent<LootJournal>();
        GameObject control = Go("GameController");
        gc = control.AddComponent<GameController>();
        // PlayerData is fetched with GetComponent rather than added. The next uses of data,
        // including the maxima set below, need it to be present on the controller object by this
        // point.
        data = control.GetComponent<PlayerData>();
        control.AddComponent<HurtCounter>();
        // Prefabs must come before Items, because Stat reads the buildings map that Prefabs fills.
        Prefabs();
        Items(control.AddComponent<ItemsSetup>());
        Saver saver = control.AddComponent<Saver>();
        saver.isSaving = true;
        saver.timeToSave = 60;
        gc.buildsaver = control.AddComponent<BuildSaver>();
        // Gives the BuildSaver 20 fresh Build entries.
        gc.buildsaver.builds = Enumerable.Range(0, 20).Select(i => new Build()).ToArray();
        control.AddComponent<DataLoader>();
        gc.fbGridSize = 1;
        gc.rewardedVideo = videoPrefab;
        gc.soundEat = Sound(sounds, "Eat");
        gc.soundFry = Sound(sounds, "Fry");
        gc.soundWoodCut = Sound(sounds, "WoodCut");
        gc.soundStoneCut = Sound(sounds, "StoneCut");
        gc.soundRadiation = Sound(sounds, "Radiation");
        gc.soundMain = Sound(sounds, "Music");
        gc.soundMenu = Sound(sounds, "MenuMusic");
        gc.soundStep = Sound(sounds, "Steps");
        // These two clips are created under Sounds, but no reference to them is kept here.
        Sound(sounds, "sndDie");
        Sound(sounds, "sndTrap");
        // The chained assignment sets all six maxima (health, energy, fulness, oxygen, water,
        // warmth) to 100.
        data.healthMax = data.energyMax = data.fulnessMax = data.oxygenMax = data.waterMax = data.warmmax = 100;
        // Player must run before World. World finds the player's BuildTarget and Main Camera
        // children by name and writes to data.underwaterCamera, which Player sets.
        Player();
        Interface(canvas, game, playing, inventory, recipes, journal);
        // gc.buttonExitFromVehicle is read only here, after Interface has run.
        control.AddComponent<Main>().ButtonExitFromVehicle = gc.buttonExitFromVehicle;
        World();
    }

    static void Player()
    {
        player.tag = "Player";
        // The player is put on layer 9, while trees are on layer 8.
        player.layer = 9;
        player.AddComponent<Rigidbody>();
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        player.AddComponent<FirstPersonController>();
        player.AddComponent<SwimmingController>();
        player.AddComponent<SearchWater>();
        // The chained assignments keep a single component reachable from several holders: the
        // PlayerController is stored in gc, and the WeaponController in gc, data and wc.
        PlayerController pc = gc.playerController = player.AddComponent<PlayerController>();
        pc.getHitSound = Sound(sounds, "GetHit");
        wc = gc.weaponController = data.wc = player.AddComponent<WeaponController>();
        wc.gameController = gc;
        Optimizer optimizer = player.AddComponent<Optimizer>();
        optimizer.tag = "Tree";
        // The distance is written as 150 * 150, which is 22500.
        optimizer.dist = 150 * 150;
        optimizer.steps = 5;

        // The camera sits 0.6 above the player's origin. Since the player is placed at y 1, it
        // starts at a height of 1.6.
        GameObject cam = Go("Main Camera", player, 0, 0.6f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        wc.cameraAnimator = cam.AddComponent<Animator>();
        cam.AddComponent<BloomOptimized>().enabled = false;
        cam.AddComponent<BlurOptimized>().enabled = false;
        cam.AddComponent<AnimationEventsHelper>().weaponController = wc;
        // Stored on data so that World can later attach the water surface and the Underwater
        // object to it.
        UnderwaterCamera under = data.underwaterCamera = cam.AddComponent<UnderwaterCamera>();
        under.NeedEffects = true;
        under.fogColorUnder = new Color(0, 0.3f, 0.4f);
        under.fogColorOver = new Color(0.7f, 0.8f, 0.9f);
        under.splash = Clip("Splash");
        under.seagull = Sound(sounds, "Seagull");
        under.waterBreeze = new[] { Sound(sounds, "Breeze") };

        GameObject arm = Go("Arm", cam, 0.3f, -0.3f, 0.5f);
        // The arm transform serves as both the arm and its rotator.
        wc.arm = wc.armRotator = arm.transform;
        // Bow, rod and gun are built first because each needs extra setup. The bow gets the arrow
        // template and a spawn point 0.5 ahead of it.
        Weapon bow = Weapon(arm, "Bow", ItemType.Bow, WeaponType.Bow, 10, 0, 0);
        bow.arrowPrefab = arrowPrefab;
        bow.arrowPlace = Go("ArrowPlace", bow.gameObject, 0, 0, 0.5f).transform;
        Weapon rod = Weapon(arm, "FishingPole", ItemType.FishingPole, WeaponType.FishingRod, 1, 0, 0);
        // The fishing tip sits 3 units along the rod's z and holds a reference back to the rod
        // weapon.
        Fishing fishing = rod.fishing = Go("Tip", rod.gameObject, 0, 0, 3).AddComponent<Fishing>();
        fishing.fishingRodWeapon = rod;
        fishing.tipCollider = Box(fishing.gameObject, 0.2f, 0.2f, 0.2f, true);
        // The gun uses ItemType.Sword, which is the entry Items names "Flare Gun" with Oil as its
        // bullet type. It overrides the defaults with a 3-shot magazine, 100 range and 0.3 delay.
        Weapon gun = Weapon(arm, "FlareGun", ItemType.Sword, WeaponType.Gun, 10, 0, 0);
        gun.bulletsMagSize = 3;
        gun.attackDistance = 100;
        gun.shootDelay = 0.3f;
        // The last two numbers of each Weapon call are its wood and stone factors. For example,
        // the Axe has 1 and 0.2 and the PickAxe has 0.2 and 1.
        wc.weapons = new[]
        {
            Weapon(arm, "Fists", ItemType.Fists, WeaponType.Melee, 1, 1, 0.5f),
            Weapon(arm, "Axe", ItemType.Axe, WeaponType.Melee, 3, 1, 0.2f),
            bow, rod, gun,
            Weapon(arm, "PickAxe", ItemType.PickAxe, WeaponType.Melee, 3, 0.2f, 1),
            Weapon(arm, "Knife", ItemType.Knife, WeaponType.Melee, 4, 0.3f, 0.1f),
            Weapon(arm, "Club", ItemType.Club, WeaponType.Melee, 3, 0.5f, 0.5f)
        };

        // The melee box starts disabled and is kept in wc.meleeTrigger.
        GameObject melee = Go("MeleeTrigger", player);
        wc.meleeTrigger = Box(melee, 1, 1, 1, true);
        wc.meleeTrigger.enabled = false;
        melee.AddComponent<WeaponTrigger>();
        // An empty marker 4 units in front of the player. World looks it up by this exact name, so
        // renaming it leaves the Creator's target null.
        Go("BuildTarget", player, 0, 0, 4);
    }

    /// <summary>
    /// Creates a weapon child of the arm with shared defaults: damage factor 1, durability 50 of
    /// 50, range 3, swing 0.5, shot delay 0.5, recharge 1, a magazine of 1 and weight 5. Callers
    /// override some of these afterwards.
    /// </summary>
    static Weapon Weapon(GameObject arm, string name, ItemType type, WeaponType kind, int damage, float woodFactor, float stoneFactor)
    {
        GameObject go = Go(name, arm);
        go.AddComponent<AudioSource>();
        Weapon w = go.AddComponent<Weapon>();
        w.itemType = type;
        w.weaponType = kind;
        w.baseDamage = damage;
        w.DamageCoaf = 1;
        w.ResourcesCoafW = woodFactor;
        w.ResourcesCoafS = stoneFactor;
        w.Durability = w.DurabilityMax = 50;
        w.attackDistance = 3;
        w.swingTime = 0.5f;
        w.shootDelay = 0.5f;
        w.rechargeDelay = 1;
        w.bulletsMagSize = 1;
        w.weight = 5;
        return w;
    }

    static void World()
    {
        GameObject cr = Go("Creator");
        cr.AddComponent<MeshFilter>();
        cr.AddComponent<MeshRenderer>();
        Creator creator = cr.AddComponent<Creator>();
        creator.soundBuild = Sound(sounds, "Build");
        creator.plrtr = player.transform;
        // Transform.Find by name returns null if the BuildTarget child made in Player is missing.
        creator.target = player.transform.Find("BuildTarget");
        // The two materials are new empty ones; only their names tell them apart.
        creator.On = new Material { name = "BuildAllowed" };
        creator.Of = new Material { name = "BuildRefused" };

        GameObject sky = Go("DayNightSurvival");
        // The sun Light is added to the same object as DayNightSurvival.
        DayNightSurvival daynight = gc.daynight = sky.AddComponent<DayNightSurvival>();
        daynight.sun = sky.AddComponent<Light>();
        daynight.skybox = new Material { name = "Skybox" };
        daynight.speed = 2;
        Go("GlobalFire");
        Go("GBNHZshow").AddComponent<GBNHZshow>();
        WaterFX fx = Go("WaterFX").AddComponent<WaterFX>();
        fx.tr = player.transform;
        fx.sndWaterFX = Sound(sounds, "WaterFX");
        // The step sound reuses the clip BuildGame gave the game controller instead of creating a
        // second one.
        fx.sndSteps = gc.soundStep;
        fx.sndDamage = Sound(sounds, "Damage");
        GameObject rainGo = Go("Rain");
        Rain rain = rainGo.AddComponent<Rain>();
        // Rain follows the camera, which is found under the player by its exact name, "Main
        // Camera".
        rain.trCamera = player.transform.Find("Main Camera");
        rain.prain = Go("Drops", rainGo).AddComponent<ParticleSystem>();
        rain.prain2 = Go("Splashes", rainGo).AddComponent<ParticleSystem>();
        rain.aus = rainGo.AddComponent<AudioSource>();
        rainGo.AddComponent<RandomRain>();

        GameObject island = Go("Island");
        // A 100x1x100 ground box is centred half a unit down, so its top surface is at y 0.
        Box(Go("Ground", island, 0, -0.5f, 0), 100, 1, 100);
        GameObject water = Go("WaterProDaytime", island);
        // Layer 4 is Unity's built-in Water layer. The river below uses it too.
        water.layer = 4;
        data.underwaterCamera.WaterUp = water;
        // The water object holds both states: the surface as WaterUp and a hidden Underwater child
        // as WaterDown.
        data.underwaterCamera.WaterDown = Hidden("Underwater", water);
        GameObject river = Go("RiverDno", island, 0, -1, 70);
        river.layer = 4;
        Box(river, 20, 1, 20);
        // Besides the solid 20x1x20 box, the river gets a second 20x2x20 box centred 1.5 up. That
        // box spans 0.5 to 2.5 locally, or -0.5 to 1.5 in world space, since the river sits at y
        // -1.
        Box(river, 20, 2, 20, true).center = new Vector3(0, 1.5f, 0);
        river.AddComponent<SlowInWater>();

        // This spot's loot list is parsed from the spec and holds Wood x3 and Stone x2.
        Loot("Loot", island, 10, 0).whatToLoot = Stacks("Wood 3 Stone 2").ToList();
        LootItem fish = Loot("FishSpot", island, 10, 20);
        fish.type = ItemType.Fish;
        LootItem treasure = Loot("Treasure", island, 10, 30);
        treasure.IsMoneyTresure = true;
        treasure.money = 100;
        LootItem box = Loot("LootBox", island, 20, 0);
        box.doDestroyObject = false;
        box.Grade = itemsGrade.Normal;
        box.MaxSize = 8;
        // Building names the object after its type ("well"), so it is renamed "Well" here.
        Building(ItemType.well, island, 10, 1, 10).name = "Well";

        // FarTree lies about 200 units from the player's start. 200 squared is 40000, which is
        // more than the 22500 given to the Optimizer.
        Tree("Tree", island, 0, 2, -10, "Wood 3");
        Tree("FarTree", island, 0, 2, -200, "Wood 3");
        // A rock is built as a Tree that drops Stone x4. It is marked non-destroyed and random,
        // with one probability of 50 and one start count of 1.
        TreeController rock = Tree("Rock", island, -10, 2, -10, "Stone 4");
        rock.isNonDestroyed = true;
        rock.isRandom = true;
        rock.P = new[] { 50f };
        rock.startCount = new[] { 1 };
        rock.ArmorClassW = 0;
        TreeController plant = Tree("FlowerPlant", island, -20, 2, -10, "Flower 1");
        // The Bloom child's Flower points back at its plant and has 5 as its maximum.
        Flower flower = Go("Bloom", plant.gameObject).AddComponent<Flower>();
        flower.treec = plant;
        flower.gethealthmax = 5;
        GameObject forest = Go("Forest", island, 40, 0, 40);
        // The Forest's two stump transforms and the pine template are handed to
        // ChangeObjectToPrefab with doIt set.
        ChangeObjectToPrefab change = forest.AddComponent<ChangeObjectToPrefab>();
        change.objects = new[] { Go("Stump1", forest).transform, Go("Stump2", forest, 3, 0, 0).transform };
        change.prefab = pinePrefab;
        change.doIt = true;

        Building(ItemType.Campfire, island, -10, 1, 10).name = "Campfire";
        // Only the bed's Sleeping component is kept, in gc.bbed. Renaming it through the component
        // renames the GameObject.
        gc.bbed = Building(ItemType.BBed, island, -10, 1, 20).GetComponent<Sleeping>();
        gc.bbed.name = "Bed";
        Building(ItemType.BMetalTrap, island, -30, 1, 10).name = "Trap";
        GameObject place = Go("WallPlace", island, -20, 1, 30);
        // The wall place offers a single mesh named BWall. Its renderer and box start disabled.
        place.AddComponent<CreatorMeshPlace>().meshes = new[] { new Mesh { name = "BWall" } };
        place.AddComponent<MeshRenderer>().enabled = false;
        Box(place, 2, 2, 2).enabled = false;
        Box(Go("RadiationZone", island, -30, 1, -30), 10, 4, 10, true).gameObject.AddComponent<RadiationZone>();
        // The second radiation zone differs from the first only by a radiationResistance of 5 and
        // its position.
        Box(Go("RadiationZone2", island, -30, 1, -38), 10, 4, 10, true).gameObject.AddComponent<RadiationZone>().radiationResistance = 5;
        Box(Go("Thorns", island, -30, 1, -10), 2, 2, 2, true).gameObject.AddComponent<PeriodicAttack>();

        // The boat sits at z 65, inside the river's 20-wide span from z 60 to 80.
        Building(ItemType.Boat, island, -13, 1, 65).name = "Boat";
        GameObject car = Go("Car", island, -40, 1, 0);
        Box(car, 2, 2, 4, true);
        car.AddComponent<Rigidbody>().drag = 1;
        VehicleCar carDrive = car.AddComponent<VehicleCar>();
        carDrive.wheel = Go("Wheel", car, 0, -0.5f, 0).transform;
        carDrive.playerPlace = Go("Seat", car, 0, 1, 0).transform;
        carDrive.speed = 20;
        carDrive.speedRot = 5;
        GameObject plane = Go("Plane", island, -40, 1, 30);
        Box(plane, 4, 2, 4, true);
        plane.AddComponent<Rigidbody>().drag = 1;
        VehicleAirplane fly = plane.AddComponent<VehicleAirplane>();
        fly.wheel = Go("Wheel", plane, 0, -0.5f, 0).transform;
        fly.playerPlace = Go("Seat", plane, 0, 1, 0).transform;
        fly.speed = 20;
        fly.speedRot = 20;

        // Two travel ropes differ only in position and upperLevel (1 and 4). Each has a Top child
        // 20 up and a Bottom child 1 up.
        GameObject rope = Go("TravelRope", island, 30, 0, -30);
        TravelRope travel = rope.AddComponent<TravelRope>();
        travel.upperLevel = 1;
        travel.upperPosition = Go("Top", rope, 0, 20, 0);
        travel.lowerPosition = Go("Bottom", rope, 0, 1, 0);
        GameObject ice = Go("TravelRope4", island, 40, 0, -30);
        TravelRope iceRope = ice.AddComponent<TravelRope>();
        iceRope.upperLevel = 4;
        iceRope.upperPosition = Go("Top", ice, 0, 20, 0);
        iceRope.lowerPosition = Go("Bottom", ice, 0, 1, 0);
        TravelRock(island, "TravelRock1", 0);
        TravelRock(island, "TravelRock2", 20);
        GameObject part = Go("MapPart1", island, 30, 1, 30);
        Box(part, 2, 2, 2, true);
        // The single map piece has index 1 and is the only entry in gc.PMapa.
        PartOfMap piece = part.AddComponent<PartOfMap>();
        piece.iPart = 1;
        piece.mapa = mapPart;
        piece.partmapa = mapFog;
        piece.coin = Sound(sounds, "Coin");
        gc.PMapa = new[] { part };

        // This Deer is placed live on the island. The Bear, Fish, second Deer and Bandit are built
        // under prefabs as templates for the spawn points.
        Animal<BotController>(island, "Deer", BotType.Animal, BotAggressiveness.Weak, 15, "Meat Leather").transform.localPosition = new Vector3(20, 1, -20);
        GameObject bear = Animal<BotController>(prefabs, "Bear", BotType.Animal, BotAggressiveness.Aggressive, 30, "Meat AnimalSkin");
        BearSounds greet = bear.AddComponent<BearSounds>();
        greet.hello = Clip("BearHello");
        greet.heyYou = Clip("BearHeyYou");
        // RandomMaterial is given the Body child, which has a SkinnedMeshRenderer, and two
        // materials to choose from.
        RandomMaterial skin = bear.AddComponent<RandomMaterial>();
        skin.target = Go("Body", bear);
        skin.target.AddComponent<SkinnedMeshRenderer>();
        skin.mats = new[] { new Material { name = "BearBrown" }, new Material { name = "BearBlack" } };
        GameObject fishBot = Animal<BotController>(prefabs, "Fish", BotType.Fish, BotAggressiveness.Calm, 5, "Fish");
        fishBot.AddComponent<BotSimpleFish>();
        BotSpawnPoint spawn = Go("BotSpawnPoint", island, 200, 0, 0).AddComponent<BotSpawnPoint>();
        spawn.botAnimals = new[] { bear, Animal<BotController>(prefabs, "Deer", BotType.Animal, BotAggressiveness.Weak, 15, "Meat Leather"),
            Animal<HumanoidBotController>(prefabs, "Bandit", BotType.Animal, BotAggressiveness.Aggressive, 40, "Iron") };
        // The weights follow the order of botAnimals, so bear 50, deer 30 and bandit 20, for a
        // total of 100.
        spawn.p = new[] { 50, 30, 20 };
        spawn.minInstanceDistance = 5;
        spawn.maxInstanceDistance = 60;
        // The fish spawn point is 10 below the surface, under the river at z 70, with a single
        // fish template at weight 100.
        BotSpawnPoint fishSpawn = Go("FishSpawnPoint", island, 0, -10, 70).AddComponent<BotSpawnPoint>();
        fishSpawn.botFishes = new[] { fishBot };
        fishSpawn.p = new[] { 100 };
        fishSpawn.minInstanceDistance = 5;
        fishSpawn.maxInstanceDistance = 60;
    }

    /// <summary>
    /// Creates a Loot-tagged 2x2x2 spot 1 unit up at (x, z). Its startCount and P arrays both have
    /// two entries, and callers that add loot keep them paired.
    /// </summary>
    static LootItem Loot(string name, GameObject island, float x, float z)
    {
        GameObject go = Go(name, island, x, 1, z);
        go.tag = "Loot";
        Box(go, 2, 2, 2, true);
        LootItem loot = go.AddComponent<LootItem>();
        loot.startCount = new[] { 1, 1 };
        loot.P = new[] { 50f, 50f };
        return loot;
    }

    /// <summary>
    /// Each travel rock stands at x 30, z -20 at the given height, here 0 or 20, with a hidden Rope
    /// child.
    /// </summary>
    static void TravelRock(GameObject island, string name, float y)
    {
        GameObject rock = Go(name, island, 30, y, -20);
        rock.AddComponent<TravelRock>();
        Hidden("Rope", rock);
    }
}

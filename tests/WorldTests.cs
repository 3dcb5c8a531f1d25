/*
 * Checks world systems of the Island game scene: bot spawning and attacks, a fleeing deer and its
 * loot, fish swimming, traps and thorns, the boat, car and plane, travel ropes, map pieces kept
 * across starts, inventory drag and drop, distance swaps of trees and the underwater fade. Play
 * starts the game, turns off the intro and the pause, then runs each test's own commands; small
 * helpers shorten path lookups and command runs. Spawn makes bot spawning repeatable and removes
 * unwanted bots until the wanted one appears. Tests then advance time with "wait" commands and
 * assert on components found by path.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Inv is the inventory path prefix; Open shows the inventory, and with "true" replaced by
    /// "false" hides it; Exit presses the vehicle exit button and is used to leave the car and
    /// plane as well as the boat.
    /// </summary>
    const string Inv = "Canvas/Game/Inventory/", Open = "call Canvas/Game/Inventory GameObject SetActive true", Exit = "call Canvas/ButtonExitFromVehicle ButtonBoat SkipBoat";
    static GameObject Find(string path) => IslandHost.Find(path);
    static T Get<T>(string path) => Find(path).GetComponent<T>();
    static bool On(string path) => Find(path).activeSelf;
    static PlayerData Data => GameController.Instance.playerData;
    static Vector3 Pos(string path) => Find(path).transform.position;
    /// <summary>
    /// Both are false while the player sits in a vehicle and true after leaving.
    /// </summary>
    static (bool, bool) SoundAndGravity => (Get<AudioSource>("FPSController").enabled, Get<Rigidbody>("FPSController").useGravity);
    static void Run(params string[] commands) => Island.Run(commands);

    static void Play(params string[] commands)
    {
        // Each call starts a new game, so a test can call Play twice to reset the scene; the 0.5 s
        // wait comes before the intro and pause calls.
        Island.Start("game");
        Run("wait 0.5", "call GameController GameController SwitchIntro false", "call GameController GameController SetPause false");
        Run(commands);
    }

    // Waits for a bot of that name, killing the others.
    static BotController Spawn(string point, string name)
    {
        // Seeding Unity's random generator with 9 makes the spawned bots repeatable between runs.
        Random.InitState(9);
        // Up to 3000 steps of 0.2 s, 600 s of game time, before giving up with null.
        for (int i = 0; i < 3000; i++)
        {
            Run("wait 0.2");
            foreach (BotController bot in Find(point).GetComponentsInChildren<BotController>())
            {
                if (bot.name == name + "(Clone)")
                {
                    // One more 0.2 s step gives the matched bot time to act before callers read
                    // it.
                    Run("wait 0.2");
                    return bot;
                }
                // 1000 damage removes a bot of the wrong kind so the spawn point can produce
                // another.
                bot.GetHit(1000);
            }
        }
        return null;
    }

    [Fact]
    public void NoBotTooNearThenABearGreetsAndBitesABanditHitsFromAfar()
    {
        // At x 201 no bot appears in 12 s; at x 206 bots can spawn.
        Play("move FPSController 201 1 0", "wait 12");
        Assert.Empty(Get<BotSpawnPoint>("Island/BotSpawnPoint").bots);
        Run("move FPSController 206 1 0");
        BotController bear = Spawn("Island/BotSpawnPoint", "Bear");
        Assert.Equal("BearHello", bear.GetComponent<AudioSource>().clip.name);
        Assert.StartsWith("Bear", bear.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
        // The bear starts beyond its attack distance, closes within it in 3 s and costs the player
        // health.
        float health = Data.healthCurrent, far = bear.CurrentDistance;
        Run("wait 3");
        Assert.True(far > bear.DistanceToAttack && bear.CurrentDistance < bear.DistanceToAttack && Data.healthCurrent < health);

        // A new game clears the bear; the bandit has already hurt the player while still beyond
        // its attack distance.
        Play("move FPSController 206 1 0");
        BotController bandit = Spawn("Island/BotSpawnPoint", "Bandit");
        Assert.True(bandit.CurrentDistance > bandit.DistanceToAttack && Data.healthCurrent < 100);
    }

    [Fact]
    public void HuntedDeerFleesThenDiesGivingItsBonus()
    {
        Play();
        // 5 damage makes the deer flee and sets its health bar to 2/3, which fits a maximum of 15:
        // (15 - 5) / 15.
        Run("call Island/Deer BotController GetHit 5", "wait 0.2");
        Assert.Equal(BotAggressiveness.Flee, Get<BotController>("Island/Deer").BehaviourType);
        Assert.Equal(2f / 3, Find("Island/Deer/HealthBar/Indicator").transform.localScale.x, 3);

        // The further 20 kills it, adding meat and leather next to fists, 50 score, 50 XP and one
        // bot kill; the body is gone after 3 s.
        Run("call Island/Deer BotController GetHit 20", "wait 0.2");
        Assert.Equal("{Fists: 1, Meat: 1, Leather: 1}", IslandHost.Format(InventoryBackpack.Instance.itemsDictionary));
        Assert.Equal((50, 50, 1), (GameController.Instance.scores, GameController.Instance.playerXP, GameController.Instance.botCounter));
        Run("wait 3");
        Assert.Null(GameObject.Find("Island/Deer"));
    }

    [Fact]
    public void FishTurnBackUnderWaterAndTurnAggressiveWhenHit()
    {
        Play("move FPSController 0 1 15");
        BotController fish = Spawn("Island/FishSpawnPoint", "Fish");
        Transform t = fish.transform;
        Vector3 start = t.position;
        float yaw = 0, turn = 0;
        // Samples every 0.1 s, for at most 90 s, until the fish turns sharply.
        for (int i = 0; i < 900 && turn < 120; i++)
        {
            Run("wait 0.1");
            // Wraps the yaw change into -180..180 before taking its size, e.g. 350 to 10 gives (10
            // - 350 + 540) % 360 - 180 = 20; turns count only once the fish is over 7 units from
            // its spawn spot.
            turn = Vector3.Distance(start, t.position) > 7 ? Mathf.Abs((t.eulerAngles.y - yaw + 540) % 360 - 180) : 0;
            yaw = t.eulerAngles.y;
        }
        // The sharp turn must happen at or below y 0, and then one point of damage makes the fish
        // aggressive.
        Assert.True(turn >= 120 && t.position.y <= 0);
        fish.GetHit(1);
        Run("wait 0.1");
        Assert.Equal(BotAggressiveness.Aggressive, fish.BehaviourType);
    }

    [Fact]
    public void TrapCatchesAnAnimalNotThePlayerAndThornsHurt()
    {
        // The player standing on the trap does not spring it.
        Play("move FPSController -30 1 10", "wait 0.2");
        Assert.False(Get<AudioSource>("Sounds/sndTrap").isPlaying);
        // The deer on the same spot dies at once, the trap sound plays and the jaw closes to 270
        // degrees; the trap is removed within 11 s.
        Run("move Island/Deer -30 1 10", "wait 0.1");
        Assert.True(Get<BotController>("Island/Deer").HealthCurrent == 0 && Get<AudioSource>("Sounds/sndTrap").isPlaying);
        Assert.Equal(270, Find("Island/Trap/Jaw1").transform.localEulerAngles.x, 3);
        Run("wait 11");
        Assert.Null(GameObject.Find("Island/Trap"));

        // 2.1 s in the thorns at z -10 leaves 92 health after stepping out.
        Run("move FPSController -30 1 -10", "wait 2.1", "move FPSController 0 1 0", "wait 2");
        Assert.Equal(92, Data.healthCurrent);
    }

    [Fact]
    public void BoatSeatsThePlayerIsDrivenAndLeft()
    {
        // Walking onto the boat seats the player: the exit button is at scale 1, and audio and
        // gravity are off.
        Play("move FPSController -13 1 65", "wait 0.1");
        VehicleBoat boat = Get<VehicleBoat>("Island/Boat");
        Transform exit = Find("Canvas/ButtonExitFromVehicle").transform;
        Assert.True(boat.inBoat && exit.localScale.x == 1 && SoundAndGravity == (false, false));

        // 2 s forward then 0.5 s of turning must carry the boat past z 70 and yaw it, with the
        // player kept at the seat's z.
        Run("axis Vertical 1", "wait 2", "axis Vertical 0", "axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
        Assert.True(boat.transform.position.z > 70 && boat.transform.eulerAngles.y != 0);
        Assert.Equal(Pos("Island/Boat/Seat").z, Pos("FPSController").z, 1);

        // After leaving, stepping back onto the boat's current position must not seat the player
        // again.
        Run(Exit, "move FPSController 0 1 0", "wait 0.1");
        Assert.True(!boat.inBoat && exit.localScale.x == 0 && SoundAndGravity == (true, true));
        Run($"move FPSController {boat.transform.position.x} 1 {boat.transform.position.z}", "wait 0.1");
        Assert.False(boat.inBoat);
    }

    [Fact]
    public void CarDrivesOnTheGroundAndThePlaneFliesForward()
    {
        // Half a second of forward input moves the car past z 1 before Exit leaves it.
        Play("move FPSController -40 1 0", "axis Vertical 1", "wait 0.5", "axis Vertical 0", Exit);
        Assert.True(Pos("Island/Car").z > 1);
        // Throttle alone lifts the plane and moves it forward.
        Run("move FPSController -40 1 30", "axis Throttle 1", "wait 1", "axis Throttle 0");
        Assert.True(Pos("Island/Plane").y > 1 && Pos("Island/Plane").z > 30);

        // With plane and player placed at height 20, Vertical input pitches the plane as it flies
        // on; leaving re-enables the CharacterController.
        Run("move Island/Plane -40 20 30", "move FPSController -40 20 30", "axis Vertical 1", "wait 1", "axis Vertical 0");
        VehicleAirplane plane = Get<VehicleAirplane>("Island/Plane");
        Assert.True(plane.inAirplane && plane.inAir && Pos("Island/Plane").z > 31 && plane.transform.eulerAngles.x != 0);
        Run(Exit);
        Assert.True(Get<CharacterController>("FPSController").enabled);
    }

    [Fact]
    public void TravelRopeCarriesThePlayerBetweenLevels()
    {
        // Going down the rope puts the player at the Bottom marker with travel level 2 and warm
        // resistance 3.6; going up returns to Top, level 1 and 3.0.
        Play("call Island/TravelRope TravelRope Travel true", "wait 8");
        Assert.Equal(Pos("Island/TravelRope/Bottom"), Pos("FPSController"));
        Assert.Equal((2, 36f), (Data.travelLevel, Mathf.Round(Data.WarmResistance * 10)));
        Run("call Island/TravelRope TravelRope Travel false", "wait 8");
        Assert.Equal(Pos("Island/TravelRope/Top"), Pos("FPSController"));
        Assert.Equal((1, 30f), (Data.travelLevel, Mathf.Round(Data.WarmResistance * 10)));
        // After the fourth rope, warmth is no longer used and its UI is hidden.
        Run("call Island/TravelRope4 TravelRope Travel true", "wait 8");
        Assert.True(!Data.useWarm && !On("Canvas/Game/Playing/Warm"));
    }

    [Fact]
    public void RopeAndMapPieceTakenByThePlayerAreKeptForTheNextStart()
    {
        // The deer standing on the map piece does not take it.
        Play("move Island/Deer 30 1 30", "wait 0.2");
        Assert.True(On("Island/MapPart1") && !Get<TravelRock>("Island/TravelRock1").HaveRope());
        // Setting up the rope and walking onto the piece collects it: coin sound, Part1 shown and
        // Fog1 hidden on the map.
        Run("call Island/TravelRock1 TravelRock SetupRope", "move FPSController 30 1 30", "wait 0.2", Open, "wait 0.1");
        Assert.True(Get<TravelRock>("Island/TravelRock1").HaveRope() && Get<AudioSource>("Sounds/Coin").isPlaying && On(Inv + "Map/Part1") && !On(Inv + "Map/Fog1"));
        Assert.Null(GameObject.Find("Island/MapPart1"));
        // The marker height follows the player's z of 30: 30 * 0.5421 + 43.5 = 59.76.
        Assert.Equal(30 * 0.5421f + 43.5f, Find(Inv + "Map/PlayerMarker").transform.localPosition.y, 2);

        // After the second start, rope 1 and the collected piece stay as left, and rock 1 is drawn
        // white while rock 2 is not.
        Island.Start("game", false);
        Run("wait 0.5", Open, "wait 0.1");
        Assert.True(On("Island/TravelRock1/Rope") && !On("Island/TravelRock2/Rope") && !On("Island/MapPart1"));
        Assert.Equal(Color.white, Get<Image>(Inv + "Map/TravelRock1").color);
        Assert.NotEqual(Color.white, Get<Image>(Inv + "Map/TravelRock2").color);
    }

    [Fact]
    public void InventoryShowsMenuButtonsAndASlotTakesADraggedItem()
    {
        // With the inventory open, the menu buttons show and the recipe scrollbar has size 0.
        Play("call GameController GameController LootTheItem Wood", Open, "wait 0.1");
        Assert.True(On("Canvas/CloseMenu") && On("Canvas/MainMenu") && Get<Scrollbar>(Inv + "Recipes/Scrollbar").size == 0);
        string drop = $"call {Inv}Slot InventorySlot OnDrop null";
        // Fists and then wood are dragged onto one slot; only fists end up in it, wood stays in
        // the backpack, and closing the inventory hides CloseMenu.
        Run($"call {Inv}Backpack/FistsItem(Clone) InventoryDragHandler OnBeginDrag null", drop,
            $"call {Inv}Backpack/WoodItem(Clone) InventoryDragHandler OnBeginDrag null", drop, Open.Replace("true", "false"), "wait 0.1");
        Transform slot = Find(Inv + "Slot").transform;
        Assert.True(slot.childCount == 1 && slot.GetChild(0).name == "FistsItem(Clone)" && On(Inv + "Backpack/WoodItem(Clone)") && !On("Canvas/CloseMenu"));
    }

    [Fact]
    public void PinesNearTreesBoatSwayAndRedFadeInWater()
    {
        Play();
        Transform forest = Find("Island/Forest").transform;
        // The forest holds two children, the second a Pine at x 43.
        Assert.True(forest.childCount == 2 && forest.GetChild(1).name == "Pine" && forest.GetChild(1).position.x == 43);
        Assert.True(On("Island/Tree") && !On("Island/FarTree"));
        // At z -190 the near Tree is hidden and FarTree is shown.
        Run("move FPSController 0 1 -190", "wait 1");
        Assert.True(!On("Island/Tree") && On("Island/FarTree"));

        float low = 0, high = 0;
        // 63 samples, 0.1 s apart, record the boat's pitch; its sway must span 1.5 to 2.5 degrees.
        for (int i = 0; i < 63; i++)
        {
            Run("wait 0.1");
            // Maps 0..360 to -180..180 so small tilts below level stay small, e.g. 358 gives -2.
            float x = (Find("Island/Boat").transform.eulerAngles.x + 180) % 360 - 180;
            (low, high) = (Mathf.Min(low, x), Mathf.Max(high, x));
        }
        Assert.InRange(high - low, 1.5f, 2.5f);

        // With no energy and the player under water at y -3, the fader shows within 1.5 s, and
        // back on land it clears to alpha 0 within 2 s.
        Run("call GameController PlayerData ChangeEnergy -100", "move FPSController 0 -3 0", "wait 1.5");
        Assert.True(Get<Image>("Canvas/Fader").color.a > 0);
        Run("move FPSController 0 1 0", "wait 2");
        Assert.Equal(0, Get<Image>("Canvas/Fader").color.a);
    }

    [Fact]
    public void ALandBotThatLeftItsBorderIsRemoved()
    {
        Play();
        // A trigger box tagged botBorder at (20, 1, -20); moving the deer to x 30 takes it
        // outside, and it is removed within 3.5 s.
        GameObject border = new GameObject("Border") { tag = "botBorder" };
        border.transform.position = new Vector3(20, 1, -20);
        border.AddComponent<BoxCollider>().isTrigger = true;
        Run("wait 0.1", "move Island/Deer 30 1 -20", "wait 3.5");
        Assert.Null(GameObject.Find("Island/Deer"));
    }

    [Fact]
    public void PlayerLeavesEachVehicleFacingItsWay()
    {
        Play();
        foreach (string vehicle in new[] { "Boat", "Car", "Plane" })
        {
            Transform t = Find("Island/" + vehicle).transform;
            // Each vehicle is turned to yaw 90 before the player enters and leaves, and the player
            // must then face 90 to whole degrees.
            t.rotation = Quaternion.Euler(0, 90, 0);
            Run($"move FPSController {t.position.x} {t.position.y} {t.position.z}", "wait 0.1", Exit);
            Assert.Equal(90, Find("FPSController").transform.eulerAngles.y, 0);
        }
    }
}

/*
 * Acts as the scene-wide hub for the survival game, reached through the lazy static Instance,
 * handling inventory, looting, crafting, eating, wearing clothes, building placement, pausing and
 * save data. Every item gain funnels through LootTheItem(ItemType), which checks inventory
 * capacity, stores the outcome in the shared canloot flag, and refreshes the backpack, hot panel,
 * recipe views and loot journal; CraftItem and the loot loop read canloot right after calling it.
 * Progress lives in PlayerPrefs: SaveAllItems writes the keys and LoadAllItems reads the same keys
 * back. Start runs after Awake has wired components, gives the player Fists, optionally opens the
 * intro, then restores saved data. SetPause and WorkAnimation drive Time.timeScale, and Update
 * reloads the scene on unscaled time after Replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[RequireComponent(typeof(PlayerData))]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; filled on first access to Instance, either from the scene or by
    /// creating a new object.
    /// </summary>
    private static GameController _instance;
    public GameObject rewardedVideo;
    public GameObject cooldown;
    public GameObject cooldownArrow;
    public bool      isCooldown;

    [Header("Кулдаун крафта и сбора")]
    public float pickCooldown     = 1.5f;
    public float craftCooldown    = 2f;
    public int   Day              = 1;

    [Header("Звуки")]
    public AudioSource soundEat;
    public AudioSource soundFry;
    public AudioSource soundWoodCut;
    public AudioSource soundStoneCut;
    public AudioSource soundRadiation;
    public AudioSource soundMain;
    public AudioSource soundMenu;
    public AudioSource soundStep;

    /// <summary>
    /// Currently worn clothing, one item type per slot; Wear adds to it, LoadAllItems fills it from
    /// saved prefs, and SaveAllItems writes each entry back under the slot's name.
    /// </summary>
    public Dictionary<Slot, ItemType> Slots = new Dictionary<Slot, ItemType>();

    [Header("Список ботов")]
    public List<Collider> botsInRange;

    /// <summary>
    /// Loot colliders the player is standing in, kept free of duplicates by ProcessLoot; entries
    /// can become null once their objects are destroyed, so readers filter out nulls.
    /// </summary>
    [Header("Список объектов")]
    public List<Collider> lootsInRange;

    [Header("Параметры игрока")]
    public bool   isClimb;
    public int    scores;
    public int    playerXP;
    public int    playerLVL;
    /// <summary>
    /// XP total needed for the next level; playerXP is cumulative, so this threshold grows with
    /// each level instead of XP being reset.
    /// </summary>
    public int    playerXPtogetLVL;
    public int    playerXPtogetLVLprev;
    public int    scoresToNewLife = 0;
    public PlayerController playerController;
    public WeaponController weaponController;
    public PlayerData        playerData;
    [HideInInspector]
    public Transform         pltr;
    private Dictionary <Slot, bool> _Slots;

    [Header("Параметры ботов")]
    public int botMax;
    public int botNum;
    public int botCounter;

    [Header("GUI")]
    public GameObject ScreenWin;
    public GameObject ScreenLose;
    public GameObject ScreenGameGUI;
    public GameObject tutor;
    public GameObject intro;
    public GameObject joy;
    public Image      joystickImage;
    public GameObject btnCreator;
    public GameObject btnCreatorCancel;
    public GameObject Slider;
    public GameObject btnLoot;
	private Boolean	  tutorOpened;
	private int		  pauseCounter;
    public GameObject CookButton;
	public Boolean	  canCook;
    public Text        textToNewLife;
    public GameObject[] PMapa;

    public GameObject inventorypanel;
    public GameObject boxpanel;
    public GameObject plaingpanel;
    public SimpleFader simpleFader;
    public GameObject buttonExitFromVehicle;

    [Header("Крафт объектов")]
    public Creator creator;
    public BuildSaver buildsaver;
    public HealthBarResources healthBarForResources;
    private Transform creatorTr;
    private Boolean  doMakeBots;
    /// <summary>
    /// Unscaled seconds counted since Replay set isReloading; Update reloads the scene once this
    /// passes 0.7.
    /// </summary>
    private float reloadTimer;
    private bool isReloading;

    [Header("Сообщения")]
    public GameObject inventoryIsFullInfo;
    public LootJournal lootJournal;
    public String     lootPhraseFormat = "You picked up a {0}";
    public StatBar savebar;
    public Text save;

    /// <summary>
    /// Outcome of the most recent LootTheItem(ItemType) call; other methods read it right after
    /// that call to decide whether to consume ingredients or drop a collider.
    /// </summary>
    public bool canloot = false;
    
    [Header("Сон День Ночь")]
    public DayNightSurvival daynight;
    public GameObject textSleeping;
    public Image faderBlack1;
    public Image faderBlack2;
    public GameObject btnSleep;
    public Sleeping bbed;
    public RectTransform dayNightIndicator;
    public Text dayCounter;

    [Header("Одежда")]
    public ArmoryItemSprite Head;
    public ArmoryItemSprite Body;
    public ArmoryItemSprite Lags;
    public ArmoryItemSprite Hands;
    public ArmoryItemSprite Steps;
    private GameObject go;

    private float ktk;
    private float ktk2;

    public float fbGridSize = 10.0f;

    /// <summary>
    /// Ground hit from CreateItem's downward raycast; CreateObject reads it for spawn placement, so
    /// the raycast must succeed before CreateObject runs.
    /// </summary>
    private RaycastHit hitInfo;

    #region props

    /// <summary>
    /// Lazy singleton access: the first read searches the scene for a GameController, and if none
    /// exists, creates a new GameObject carrying one, so callers get a non-null instance.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            // If _instance hasn't been set yet, we grab it from the scene!
            // This will only happen the first time this reference is used.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
                if (_instance == null)
                {
				    var singletonObject = new GameObject ("GameController");
					_instance = singletonObject.AddComponent<GameController> ();
				}
			}
			return _instance;
		}
	}

	#endregion

	/// <summary>
	/// Counts calls and triggers GBNHZshow's Show on every fourth one, resetting the counter to 0;
	/// the object must be findable by the name "GBNHZshow" at that moment.
	/// </summary>
	public void AddBotCounter ()
	{
		botCounter++;

		if (botCounter > 3)
		{
			botCounter = 0;
            GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().Show();
        }
	}

    public void BtnSleep()
    {
        bbed.Sleeeep();
    }

    /// <summary>
    /// Adds XP and raises the level as many times as the new total allows, recomputing both
    /// thresholds each time as (int)(L*sqrt(L))*15; the cast truncates before multiplying, so going
    /// to level 2 gives (int)2.83=2, times 15, which is 30, and to level 3 gives (int)5.19=5, which
    /// gives 75.
    /// </summary>
    public void PlayerXPAdd(int x)
    {
        playerXP += x;
        // ShowNow fires once per call that crosses at least one threshold, even when the loop
        // below then gains several levels.
        if (playerXP >= playerXPtogetLVL)
        {
            GBNHZshow.Instance.ShowNow();
        }
        while (playerXP >= playerXPtogetLVL)
        {
            playerLVL++;
            playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
            // Threshold of the previous level, e.g. 15 at level 2 and 30 at level 3.
            playerXPtogetLVLprev = (int)((playerLVL-1) * Mathf.Sqrt(playerLVL-1)) * 15;
            LANRIDORFlurry.Instance.pSetEventKeyVal("Reach Xp Level", playerLVL.ToString());
        }
    }
    /// <summary>
    /// Grants one unit each of a fixed set of item types, each through the normal loot path, so
    /// capacity checks and journal messages apply per item.
    /// </summary>
    public void AddItems()
    {
        LootTheItem(ItemType.Wood);
        LootTheItem(ItemType.Stick);
        LootTheItem(ItemType.Stone);
        LootTheItem(ItemType.Flower);
        LootTheItem(ItemType.Fiber);
        LootTheItem(ItemType.Iron);
        LootTheItem(ItemType.Leather);
        LootTheItem(ItemType.BFloor);
        LootTheItem(ItemType.BWallSWD);
        LootTheItem(ItemType.well);
        LootTheItem(ItemType.Bow);
        LootTheItem(ItemType.Arrow);
        LootTheItem(ItemType.YHat);
        LootTheItem(ItemType.YBody);
        LootTheItem(ItemType.YHands);
    }

	/// <summary>
	/// Restores saved progress from PlayerPrefs, using defaults for missing keys; Start calls it
	/// after LoadStartingLoots, so Fists is already held and is skipped below.
	/// </summary>
	public void LoadAllItems()
	{
        playerXP = PlayerPrefs.GetInt("playerXP", 0);
        Day = PlayerPrefs.HasKey("Day") ? PlayerPrefs.GetInt("Day") : 1;
		playerLVL = PlayerPrefs.GetInt ("playerLVL", 1);
        // Closes the timed analytics events for levels 1 to 19 before opening the one for the
        // restored level, so only the current level's event stays open.
        for (int i = 1; i < 20; i++)
        {
            Flurry.Instance.EndLogEvent("Timed-Event Level " + i.ToString());
        }
        Flurry.Instance.BeginLogEvent("Timed-Event Level " + playerLVL.ToString());
        // Thresholds are derived from the level and not saved, so they always match the loaded
        // playerLVL.
        playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
        playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 15;
        scores = PlayerPrefs.GetInt("scores", 0);
        
        // Falls back to the DayNightSurvival component's offsetDayInGrad when no saved time of day
        // exists.
        var dtime = PlayerPrefs.HasKey("daytime") ? PlayerPrefs.GetFloat("daytime") : GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().offsetDayInGrad;

        GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime = dtime;

		for (int i = 0; i < weaponController.weapons.Length; i++)
		{
		    // Weapon durability is keyed by array index, so reordering weaponController.weapons
		    // would mix up saved values; missing entries start at DurabilityMax.
		    weaponController.weapons[i].Durability = PlayerPrefs.GetFloat("WeaponDurability" + i, weaponController.weapons[i].DurabilityMax);
		}
        
        playerData.healthCurrent = PlayerPrefs.GetInt("Health", 100);
        playerData.lastHealth = playerData.healthCurrent;
        playerData.energyCurrent = PlayerPrefs.GetInt("Energy", 100);
        playerData.fulnessCurrent = PlayerPrefs.GetInt("Fullnes", 100);
        playerData.warmcurrent = PlayerPrefs.GetInt("Warm", 100);
        playerData.travelLevel = PlayerPrefs.GetInt("TravelLevel", 1);

        // Compounds WarmResistance by 1.2 for each travel level above 1, e.g. level 3 gives two
        // passes and a 1.44 factor; it multiplies the current value, so a second call would
        // compound again.
        for (int i = 0; i < playerData.travelLevel - 1; i++) playerData.WarmResistance *= 1.2f;

        // Position is restored only when all six coordinate keys exist; they are saved as
        // truncated ints, and the y value gets +1 here and another +1 below, lifting the player 2
        // units over the saved spot.
        if (PlayerPrefs.HasKey("PPX") && PlayerPrefs.HasKey("PPY") && PlayerPrefs.HasKey("PPZ") && PlayerPrefs.HasKey("PRX") && PlayerPrefs.HasKey("PRY") && PlayerPrefs.HasKey("PRZ"))
        {
            Vector3 oldPlayerPos = new Vector3(PlayerPrefs.GetInt("PPX"), PlayerPrefs.GetInt("PPY") + 1, PlayerPrefs.GetInt("PPZ"));
            Vector3 oldPlayerRot = new Vector3(PlayerPrefs.GetInt("PRX"), PlayerPrefs.GetInt("PRY"), PlayerPrefs.GetInt("PRZ"));
            GameObject.Find("FPSController")
                      .transform.position = oldPlayerPos + new Vector3(0, 1, 0);
            GameObject.Find("FPSController")
                      .transform.rotation = Quaternion.Euler(oldPlayerRot);
        }

        // Slots.Add throws on a key already present, so this expects Slots to start without the
        // saved slots.
        foreach (Slot s in Enum.GetValues(typeof(Slot)))
        {
            if (PlayerPrefs.HasKey(s.ToString()))
            {
                Slots.Add(s, ItemsSetup.Instance.GetType(PlayerPrefs.GetString(s.ToString())));
            }
        }

        // Reapplies each saved garment's sprites and stat bonuses without taking it from the
        // inventory.
        foreach (var value in Slots.Values)
        {
            LoadWear(value);
        }
        // Each saved count is replayed through LootTheItem, so a new type takes an inventory slot
        // and a type that no longer fits is refused.
        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            if (it != ItemType.Fists)
                LoadItem(it);
        }

        // The slot count is reset to the number of distinct types actually held after loading.
        playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;
	}

    /// <summary>
    /// Writes the same keys LoadAllItems reads; positions and angles are cast to int, so fractions
    /// are dropped.
    /// </summary>
    public void SaveAllItems()
    {
        var pos = GameObject.Find("FPSController")
                .transform.position;
        var rot = GameObject.Find("FPSController")
                .transform.rotation.eulerAngles;

        PlayerPrefs.SetInt("PPX", (int)pos.x);
        PlayerPrefs.SetInt("PPY", (int)pos.y);
        PlayerPrefs.SetInt("PPZ", (int)pos.z);
        PlayerPrefs.SetInt("PRX", (int)rot.x);
        PlayerPrefs.SetInt("PRY", (int)rot.y);
        PlayerPrefs.SetInt("PRZ", (int)rot.z);

        PlayerPrefs.SetInt("Day", Day);
		PlayerPrefs.SetInt ("scores", scores);
        PlayerPrefs.SetInt ("playerXP", playerXP);
		PlayerPrefs.SetInt ("playerLVL", playerLVL);
        PlayerPrefs.SetFloat("daytime",
                             GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime);

        PlayerPrefs.SetInt("TravelLevel", playerData.travelLevel);
        PlayerPrefs.SetInt("Health", (int)playerData.healthCurrent);
		PlayerPrefs.SetInt ("Energy", (int)playerData.energyCurrent);
		PlayerPrefs.SetInt ("Fullnes", (int)playerData.fulnessCurrent);
		PlayerPrefs.SetInt ("Warm", (int)playerData.warmcurrent);

		for (int i = 0; i < weaponController.weapons.Length; i++)
		{
            PlayerPrefs.SetFloat("WeaponDurability" + i, weaponController.weapons[i].Durability);
        }
		// Every item type is written, with 0 for absent ones, so stale counts from earlier saves
		// get overwritten.
		foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            SaveItem(it);
		}

        // All slot keys are deleted first so a slot emptied since the last save doesn't come back
        // on load; then only the slots now in use are written.
        foreach (Slot s in Enum.GetValues(typeof(Slot)))
        {
            PlayerPrefs.DeleteKey(s.ToString());
        }
        foreach (var slot in Slots.Keys)
        {
            PlayerPrefs.SetString(slot.ToString(), Slots[slot].ToString());
        }
	}

    /// <summary>
    /// Only waits four seconds of scaled game time and yields nothing else.
    /// </summary>
    public IEnumerator offsave()
    {
        yield return new WaitForSeconds(4f);
    }

	/// <summary>
	/// Keys are "item" plus the enum's numeric value, so renumbering ItemType would move saved
	/// counts to other types.
	/// </summary>
	private void SaveItem(ItemType it)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) && InventoryBackpack.Instance.itemsDictionary[it].count > 0)
        {
            PlayerPrefs.SetInt("item" + ((int) it).ToString(), InventoryBackpack.Instance.itemsDictionary[it].count);
        }
        else
        {
            PlayerPrefs.SetInt("item" + ((int) it).ToString(), 0);
        }
	}

	/// <summary>
	/// A missing key means zero; each unit is added by a separate LootTheItem call.
	/// </summary>
	private void LoadItem(ItemType it)
    {
        int cnt = PlayerPrefs.HasKey("item" + ((int) it).ToString()) ?
                               PlayerPrefs.GetInt("item" + ((int) it).ToString()) :
                               0;
        for (int i = 0; i < cnt; i++)
        {
            LootTheItem(it);
        }
	}
    
    /// <summary>
    /// Spawns the rewardedVideo prefab and sets its GBNHZshowReward component's rewardType to 1;
    /// the prefab must carry that component.
    /// </summary>
    public void NewLife()
    {
        GameObject video = Instantiate(rewardedVideo);
        video.GetComponent<GBNHZshowReward>().rewardType = 1;
    }

    /// <summary>
    /// Brings the player back with full health, restores normal time, shows the joystick and hides
    /// the lose screen.
    /// </summary>
    public void RecurrectPlayer()
    {
        playerController.playerData.healthCurrent = playerController.playerData.healthMax;
        playerController.playerData.lastHealth    = playerController.playerData.healthMax;
        ShowJOY();
        Time.timeScale = 1f;
        playerController.isActive = true;
        ScreenLose.SetActive(false);
        Debug.Log("RELOAD");
        LANRIDORFlurry.Instance.pSetEventStr("Use Ressurection");
    }

    public void AddEnergy(int x)
    {
		playerData.energyCurrent += x;
    }

	/// <summary>
	/// Needs a Meat entry in the backpack and canCook set; fried meat is added before the meat is
	/// consumed, and ConsumeItem removes nothing if the meat count is 0.
	/// </summary>
	public void Cook()
    {
        bool b = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Meat);
		if (b && canCook)
        {
            LootTheItem(ItemType.FriedMeat);
			ConsumeItem (ItemType.Meat);
			weaponController.CloseInventory();
            soundFry.Play();
		}
	}

    /// <summary>
    /// Ingredients are taken only when the result actually went in; canloot here is the flag the
    /// LootTheItem call just above set, and each ingredient unit is a separate ConsumeItem call,
    /// e.g. 2 Wood and 1 Stone makes three calls.
    /// </summary>
    public void CraftItem(CraftingRecipe craftingRecipe)
    {
        LootTheItem(craftingRecipe.result);
        if (canloot)
        {
            foreach (var ingredient in craftingRecipe.ingredients)
            {
                for (int i = 0; i < ingredient.count; i++)
                {
                    ConsumeItem(ingredient.type);
                }
            }
        }
    }
    /// <summary>
    /// Takes the item type as an int and casts it to ItemType.
    /// </summary>
    public void UseItem(int type)
    {
        CreateItem((ItemType) type);
    }

    /// <summary>
    /// With a prefab, spawns it at the ground hit plus one unit along the player's facing, forces
    /// the build path, and parks the object at y=-1000; when type is 0 or more, the object is
    /// handed to the creator and the build buttons and slider are shown by scaling them to 1. The
    /// non-build path consumes one unit of the item instead.
    /// </summary>
    private GameObject CreateObject(ItemType it, GameObject go, Quaternion q, Vector3 voffset, bool isBuild = false, int type = -1)
    {
        if (go != null)
        {
            isBuild = true;
            go = Instantiate(go, hitInfo.point + playerController.transform.forward, go.transform.rotation);
            creator.UpdateObj2(go, ItemsSetup.Instance.itemsDictionary[it].buildMode);
        }
        else
        {
            isBuild = false;
        }
        go.transform.rotation = q;

        if (isBuild)
        {
            go.transform.position = new Vector3(0, -1000, 0);
            if (type >= 0)
            {
                creator.obj = go;
                btnCreator.transform.localScale = new Vector3(1, 1, 1);
                btnCreatorCancel.transform.localScale = new Vector3(1, 1, 1);
                Slider.transform.localScale = new Vector3(1, 1, 1);
                creator.objtype = it;
            }
        }
        else
        {
            ConsumeItem(it);
        }
        weaponController.CloseInventory();
        return go;
    }

    /// <summary>
    /// Looks up the item's stats and casts a ray straight down from the player; nothing happens
    /// when the ray hits nothing, otherwise the prefab is placed through CreateObject as a build
    /// with type 1.
    /// </summary>
    public void CreateItem(ItemType type)
    {   
        ItemStats its = ItemsSetup.Instance.itemsDictionary[type];
        
        if (Physics.Raycast(playerController.transform.position, Vector3.down, out hitInfo))
        {
            CreateObject(its.type, its.prefab, its.prefab.transform.rotation, new Vector3(0, 0, 0), true, 1);
        }
    }

    /// <summary>
    /// Sets WarmResistance to 3 inside the zone and 999999 on leaving, replacing any earlier value,
    /// including the travel-level scaling from LoadAllItems.
    /// </summary>
    public void ProcessRadiation(Collider other, bool isEnter)
    {
        if (isEnter)
            playerData.WarmResistance = 3f;
        else
            playerData.WarmResistance = 999999f;
    }
	

    /// <summary>
    /// Keeps lootsInRange in step with trigger enter and exit events; the loot button stays visible
    /// on exit only if another non-null collider is still listed.
    /// </summary>
    public void ProcessLoot(Collider other, bool isEnter)
    {
        btnLoot.SetActive(isEnter || lootsInRange.Exists(l => l != null && l != other));
        if (isEnter)
        {
            if (!lootsInRange.Contains(other))
            {
                lootsInRange.Add(other);
            }
        }
        else
        {
            if (lootsInRange.Contains(other))
            {
                lootsInRange.Remove(other);
            }
        }
    }

    public void LootTheWater()
    {   
        LootTheItem(ItemType.Bottle, 1);
    }
    
    /// <summary>
    /// Runs the work timer for pickCooldown seconds, then loots the first collider in range.
    /// </summary>
    public void WantToLootTheItem()
    {
        StartCoroutine(WorkAnimation(LootTheItem, pickCooldown));
    }

    /// <summary>
    /// Slows game time to 0.01 for the duration while counting on realtimeSinceStartup, which
    /// ignores timeScale; the arrow turns from 360 degrees down to 0, e.g. with workTime 1.5 and
    /// 0.75 s left it points at 180. onEnd runs only after timeScale is back to 1.
    /// </summary>
    public IEnumerator WorkAnimation(UnityEngine.Events.UnityAction onEnd, float workTime)
    {
        cooldown.SetActive(true);
        cooldownArrow.SetActive(true);
        isCooldown = true;
        float currentCooldown = workTime;
        float maxCooldown = workTime;
        Time.timeScale = 0.01f;
        print("workStart");
        float pauseEndTime = Time.realtimeSinceStartup + workTime;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            float time = (pauseEndTime - Time.realtimeSinceStartup);
            cooldownArrow.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, (time)/workTime *360);
            // Yielding 0 resumes on the next frame.
            yield return 0;
        }
        print("workEnd");
        cooldown.SetActive(false);
        cooldownArrow.SetActive(false);
        isCooldown = false;
        Time.timeScale = 1f;

        onEnd();
    }

    /// <summary>
    /// Loots from the first non-null collider in range: a money treasure adds to scores, a
    /// container opens the box panel, and any other item is picked up and then destroyed.
    /// </summary>
    public void LootTheItem()
    {
        bool lootSuccessfully = true;
        if (lootsInRange.Where(l => l != null).Count() > 0)
        {
            var coll = lootsInRange.Where(l => l != null).FirstOrDefault();
            LootItem li = coll.GetComponent<LootItem>();
            if (li != null)
            {
                if (!li.IsMoneyTresure)
                {
                    if (li.doDestroyObject)
                    {
                        weaponController.playingPanel.SetActive(true);
                        if (li.type == ItemType.Fish)
                        {
                            // Fish is caught on 20 of the 100 values Random.Range(0, 100) can
                            // return, i.e. a 20% chance.
                            int r = Random.Range(0, 100);
                            if (r < 20)
                                LootTheItem(li);
                        }
                        else if (li.IsWater)//Bottle
                        {
                            LootTheItem(ItemType.Bottle, 1);
                        }
                        else
                        {
                            // i indexes whatToLoot and t indexes the parallel startCount and P
                            // lists; a looted entry is removed so i stays put, a refused one is
                            // skipped with i++, and t advances in both cases, so t keeps tracking
                            // the original entry order.
                            int i = 0;
                            int t = 0;
                            while (i < li.whatToLoot.Count)
                            {
                                int k = li.startCount[t];
                                // Refused only when every inventory slot is taken and the type
                                // isn't already held; refused entries stay in whatToLoot for a
                                // later attempt.
                                if (playerData.InventorySize == playerData.InventoryMaxSize && !InventoryBackpack.Instance.itemsDictionary.ContainsKey(li.whatToLoot[i].type))
                                {
                                    lootSuccessfully = false;
                                    i++;
                                }
                                else
                                {
                                    // Starts from startCount and rolls once for each unit up to
                                    // the entry's count, each roll succeeding with P percent; e.g.
                                    // startCount 1, count 3 and P 50 give two rolls and a total of
                                    // 1 to 3.
                                    for (int j = li.startCount[t] + 1; j <= li.whatToLoot[i].count; j++)
                                    {
                                        int r = Random.Range(0, 100);
                                        if (r < li.P[t])
                                        {
                                            k++;
                                        }
                                    }
                                    LootTheItem(li.whatToLoot[i].type, k);
                                    li.whatToLoot.RemoveAt(i);
                                }
                                t++;
                            }
                        }
                        SetPause(false);
                        // The object is removed only when every entry fit; water sources stay, and
                        // a partial take shows the inventory-full notice instead.
                        if (lootSuccessfully && !li.IsWater)
                        {
                            Destroy(li.gameObject);
                            btnLoot.SetActive(false);
                        }
                        if (!lootSuccessfully)
                        {
                            StartCoroutine(InventoryIsFull());
                        }
                    }
                    else
                    {
                        // Containers pause the game and move their contents into the box panel
                        // instead of the backpack.
                        SetPause(true);
                        weaponController.BoxPanel.SetActive(true);
                        weaponController.playingPanel.SetActive(false);
                        Loot2backpack(li);
                        btnLoot.SetActive(false);

                    }

                }
                else
                {
                    scores += li.money;
                }
            }
            // canloot is whatever the last LootTheItem(ItemType) call left, so for money or
            // containers it reflects an earlier loot; colliders without a LootItem or marked
            // isFinite are dropped from the list.
            if (canloot)
            {
                if (li == null || li.isFinite)
                {
                    if (lootsInRange.Contains(coll))
                    {
                        lootsInRange.Remove(coll);
                    }
                }
                if (lootsInRange.Count <= 0)
                {
                    btnLoot.SetActive(false);
                }
            }
        }
        else
        {
            // Only destroyed (null) entries remain, so the list is emptied.
            btnLoot.SetActive(false);
            lootsInRange.Clear();
        }
    }
    public void LootTheItem(LootItem item)
    {
        LootTheItem(item.type);
    }

    /// <summary>
    /// Points the box pack at this container, copies its size limits, gathers the box items, then
    /// splits whatToLoot into parallel type and count arrays.
    /// </summary>
    public void Loot2backpack(LootItem item)
    {
        BoxPack.Instance.loot = item;
        BoxPack.Instance.MaxSize = item.MaxSize;
        BoxPack.Instance.CurrentSize = item.CurrenSize;
        InventoryBackpackBox.Instance.GatherAllitem();

        ItemType[] types = new ItemType[item.whatToLoot.Count];
        int[] counts = new int[item.whatToLoot.Count];
        for (int i = 0; i < item.whatToLoot.Count; i++)
        {
            print(item.whatToLoot[i].type);
            types[i] = item.whatToLoot[i].type;
            counts[i] = item.whatToLoot[i].count;
        }
        Loot2backpack(types, counts);

    }
    public void Loot2backpack(ItemType[] type, int[] count)
    {
        BoxPack.Instance.gridLayoutGroup.enabled = true;
        BoxPack.Instance.UpdateItemCount(type, count);
    }
    /// <summary>
    /// Writes the box's remaining contents back into the open container's whatToLoot in enum order,
    /// then removes every known type from both box views, so the container keeps what was left for
    /// the next opening.
    /// </summary>
    public void poot2backpack()
    {
        List<ItemType> t = new List<ItemType>();
        List<int> c = new List<int>();
        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            if (BoxPack.Instance.itemsDictionary.ContainsKey(it))
            {
                t.Add(it);
                c.Add(BoxPack.Instance.itemsDictionary[it].count);
            }
        }
        poot2backpack(t, c);

        foreach (var it in ItemsSetup.Instance.itemsDictionary.Keys)
        {
            BoxPack.Instance.RemoveItem(it, true);        
        }
        foreach (var it in ItemsSetup.Instance.itemsDictionary.Keys)
        {
            InventoryBackpackBox.Instance.RemoveItem(it, true);
        }
        
    }
    /// <summary>
    /// Replaces the container's list; both lists must be the same length, with count[i] paired to
    /// type[i].
    /// </summary>
    public void poot2backpack(List<ItemType> type, List<int> count)
    {
        BoxPack.Instance.loot.whatToLoot = new List<CraftingIngredient>();
        for (int i = 0; i < type.Count; i++)
        {
            BoxPack.Instance.loot.whatToLoot.Add(new CraftingIngredient());
            BoxPack.Instance.loot.whatToLoot[i].type = type[i];
            BoxPack.Instance.loot.whatToLoot[i].count = count[i];
        }
    }
    /// <summary>
    /// Loots one unit at a time, so each unit gets its own capacity check and journal line; a count
    /// of 0 or less does nothing.
    /// </summary>
    public void LootTheItem(ItemType itemType, int count)
    {
        for (int i = 0; i < count; i++)
        {
            LootTheItem(itemType);
        }
    }
    /// <summary>
    /// Adds one unit: a type already held just increases its stack without using a slot, a new type
    /// uses one slot if any is free, and otherwise the loot is refused and canloot is cleared.
    /// </summary>
    public void LootTheItem(ItemType type)
    {
        InventoryBackpack.Instance.gridLayoutGroup.enabled = true;
        int count = 0;
		if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
		{
            // UpdateItemCount receives the new total, not a delta, e.g. holding 4 Wood passes 5.
            count = InventoryBackpack.Instance.itemsDictionary[type].count + 1;
            canloot = true; 
        }
        else if (playerData.InventorySize < playerData.InventoryMaxSize)
        {
            GameController.Instance.playerData.InventorySize++;
            GameController.Instance.canloot = true;
            count = 1;
        }
        else
        {
			lootJournal.AddText ("Can`t loot", true);
            GameController.Instance.canloot = false;
            count = 0;
		}

        if (canloot)
        {
            LANRIDORFlurry.Instance.pSetEventKeyVal("Loot Item", type.ToString());
            InventoryBackpack.Instance.UpdateItemCount(type, count);
            InventoryHotPanel.Instance.UpdateItemCount(type, count);

            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();
            
            // Turns on the journal's icon and its parent frame before setting the sprite and the
            // formatted pickup text.
            Instance.lootJournal.ImageRes.enabled = true;
            Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = true;
            lootJournal.ImageRes.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
            lootJournal.AddText(String.Format(lootPhraseFormat, ItemsSetup.Instance.itemsDictionary[type].itemName), true);
        }
    }

    /// <summary>
    /// Shows the full-inventory notice for 2.5 seconds of scaled time; LootTheItem unpauses before
    /// starting it, so the wait can elapse.
    /// </summary>
    private IEnumerator InventoryIsFull()
    {
        inventoryIsFullInfo.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        inventoryIsFullInfo.SetActive(false);
    }

    public void UpdateItems()
    {
    }

    /// <summary>
    /// Removes one unit and returns true, or returns false with no change when the type is absent
    /// or its count is 0; the hot panel is given the count minus one, computed before RemoveItem
    /// runs.
    /// </summary>
    public bool ConsumeItem(ItemType type)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) && InventoryBackpack.Instance.itemsDictionary[type].count > 0)
        {
            int count = InventoryBackpack.Instance.itemsDictionary[type].count;
            count--;

            InventoryBackpack.Instance.RemoveItem(type);
            InventoryHotPanel.Instance.UpdateItemCount(type, count);

            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works only on playerData.counterGathered, indexed by the enum's numeric value, and leaves
    /// the backpack alone.
    /// </summary>
    public bool ConsumeItem(LootItem item)
    {
        if (playerData.counterGathered[(int)item.type] > 0)
        {
            playerData.counterGathered[(int)item.type] -= 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The type must already be in the backpack, since the dictionary indexer throws otherwise;
    /// this is why LoadStartingLoots loots Fists before equipping it. A clone of the backpack entry
    /// goes to the equipped panel.
    /// </summary>
    public void Equip(ItemType type)
    {
        WeaponsStrenght.Instance.screenItem.ToolImage.sprite =
            ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
        InventoryItem invItem = InventoryBackpack.Instance.itemsDictionary[type];
        InventoryItem invitm = Instantiate(invItem);
        invitm.parentInventory = InventoryBackpack.Instance;
        InventoryEquipped.Instance.AddItem(invitm);
        weaponController.ChangeWeaponTo(type);
    }

    /// <summary>
    /// Only food items count, and their stats apply only if a unit was actually consumed; AntiRad
    /// also restores 25 warmth capped at 100, e.g. 90 becomes 100.
    /// </summary>
    public void Eat(ItemType type)
    {
        ItemStats its = ItemsSetup.Instance.itemsDictionary[type];
        if (its as FoodStats != null)
        {
            FoodStats food = its as FoodStats;
            if (ConsumeItem(type))
            {
                playerData.ChangeStats(food.healingAmount, food.energyAmount, food.fulnessAmount, food.oxygenAmount, food.waterAmount);
                soundEat.Play();
				if (type == ItemType.AntiRad)
					playerData.warmcurrent = Mathf.Min (100, playerData.warmcurrent + 25);
            }
        }
    }

    /// <summary>
    /// Adds the garment's resistance and clamps the total to 0 to 1, e.g. 0.8 plus 0.3 gives 1,
    /// then shows its sprite and type in the matching slot; slots outside the five cases only
    /// change resistance.
    /// </summary>
    public void UpdateWear(ClothesStats clothes)
    {
        print("wear"  + clothes.slot);
        playerData.resistance += clothes.Resistance;
        playerData.resistance = Mathf.Clamp(playerData.resistance, 0, 1);
        switch (clothes.slot)
        {
            case Slot.head:
                Head.SlotImage.sprite = clothes.inventoryItemSprite;
                Head.Type = clothes.type;
                break;
            case Slot.body:
                Body.SlotImage.sprite = clothes.inventoryItemSprite;
                Body.Type = clothes.type;
                break;
            case Slot.hand:
                Hands.SlotImage.sprite = clothes.inventoryItemSprite;
                Hands.Type = clothes.type;
                break;
            case Slot.lags:
                Lags.SlotImage.sprite = clothes.inventoryItemSprite;
                Lags.Type = clothes.type;
                break;
            case Slot.steps:
                Steps.SlotImage.sprite = clothes.inventoryItemSprite;
                Steps.Type = clothes.type;
                break;
        }
    }

    /// <summary>
    /// The slot check comes first, so an item is consumed only when its slot is free; a taken slot
    /// leaves both the inventory and the stats unchanged.
    /// </summary>
    public void Wear(ItemType type)
    {
        ItemStats its = ItemsSetup.Instance.itemsDictionary[type];
        if (its as ClothesStats != null)
        {
            ClothesStats clothes = its as ClothesStats;
            if (!Slots.ContainsKey(clothes.slot) && ConsumeItem(type))
            {
                Slots.Add(clothes.slot, type);
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.BagSlotAdd);
            }
        }
    }

    /// <summary>
    /// Used on load: applies a garment's visuals and max-stat bonuses without consuming it, and
    /// only when Slots already has an entry for its slot.
    /// </summary>
    public void LoadWear(ItemType type)
    {
        ItemStats its = ItemsSetup.Instance.itemsDictionary[type];
        if (its as ClothesStats != null)
        {
            ClothesStats clothes = its as ClothesStats;
            if (Slots.ContainsKey(clothes.slot))
            {
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.BagSlotAdd);
            }
        }
    }

    /// <summary>
    /// Turning the intro on pauses the game, hides the game GUI and sets the joystick's first child
    /// image to fully transparent; turning it off reverses all three.
    /// </summary>
    public void SwitchIntro(bool on)
    {
        SetPause(!on);
        ScreenGameGUI.SetActive(!on);
        intro.SetActive(on);

        Color c = Color.white;
        if(on) c.a = 0;

        joy.transform.GetChild(0).GetComponent<Image>().color = c;
    }

	/// <summary>
	/// Shows the tutorial only if the "tutor" key has never been saved, and sets that key so later
	/// calls just unpause.
	/// </summary>
	public void OpenTutor()
    {
	    tutorOpened = PlayerPrefs.HasKey("tutor");
		if (tutorOpened)
        {
            SetPause(false);
        }
        else
        {
            tutor.SetActive(true);
            SetPause(true);
            tutorOpened = true;
            PlayerPrefs.SetString("tutor", "true");
		}
	}

    public void HideJOY()
    {
        joy.GetComponent<Canvas>().enabled = false;
        joystickImage.enabled = false;
    }

    public void ShowJOY()
    {
        joy.GetComponent<Canvas>().enabled = true;
        joystickImage.enabled = true;
    }

    /// <summary>
    /// Setting "tutor_" makes Start skip the intro on later launches.
    /// </summary>
    public void LoadMission()
    {
        SwitchIntro(true);
        PlayerPrefs.SetInt("tutor_", 1);
    }

    /// <summary>
    /// Saves money, increments the "ADS_EXITTOMENU" count, then loads the menu scene with normal
    /// time restored.
    /// </summary>
    public void LoadMenu()
    {
        PlayerPrefs.SetInt("money", playerController.money);
        PlayerPrefs.SetInt("ADS_EXITTOMENU", PlayerPrefs.GetInt("ADS_EXITTOMENU", 0) + 1);
        Application.LoadLevel("menu");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Wipes saved progress, sets the "tutor" and "t" keys again so OpenTutor won't reopen the
    /// tutorial, and leaves "tutor_" unset so Start shows the intro again; the scene reload itself
    /// happens in Update.
    /// </summary>
    public void Replay()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.DeleteKey("PPX");
        PlayerPrefs.DeleteKey("PPY");
        PlayerPrefs.DeleteKey("PPZ");
        PlayerPrefs.DeleteKey("PRX");
        PlayerPrefs.DeleteKey("PRY");
        PlayerPrefs.DeleteKey("PRZ");

        PlayerPrefs.DeleteKey("L1PX");
        PlayerPrefs.DeleteKey("L1PY");
        PlayerPrefs.DeleteKey("L1PZ");
        PlayerPrefs.DeleteKey("L1RX");
        PlayerPrefs.DeleteKey("L1RY");
        PlayerPrefs.DeleteKey("L1RZ");

        PlayerPrefs.DeleteKey("L2PX");
        PlayerPrefs.DeleteKey("L2PY");
        PlayerPrefs.DeleteKey("L2PZ");
        PlayerPrefs.DeleteKey("L2RX");
        PlayerPrefs.DeleteKey("L2RY");
        PlayerPrefs.DeleteKey("L2RZ");

        PlayerPrefs.DeleteKey("L3PX");
        PlayerPrefs.DeleteKey("L3PY");
        PlayerPrefs.DeleteKey("L3PZ");
        PlayerPrefs.DeleteKey("L3RX");
        PlayerPrefs.DeleteKey("L3RY");
        PlayerPrefs.DeleteKey("L3RZ");

        PlayerPrefs.DeleteKey("L4PX");
        PlayerPrefs.DeleteKey("L4PY");
        PlayerPrefs.DeleteKey("L4PZ");
        PlayerPrefs.DeleteKey("L4RX");
        PlayerPrefs.DeleteKey("L4RY");
        PlayerPrefs.DeleteKey("L4RZ");

        PlayerPrefs.DeleteKey("L5PX");
        PlayerPrefs.DeleteKey("L5PY");
        PlayerPrefs.DeleteKey("L5PZ");
        PlayerPrefs.DeleteKey("L5RX");
        PlayerPrefs.DeleteKey("L5RY");
        PlayerPrefs.DeleteKey("L5RZ");

        PlayerPrefs.DeleteKey("Day");
        PlayerPrefs.DeleteKey("scores");
        PlayerPrefs.DeleteKey("playerXP");
        PlayerPrefs.DeleteKey("playerLVL");
        PlayerPrefs.DeleteKey("Health");
        PlayerPrefs.DeleteKey("Energy");
        PlayerPrefs.DeleteKey("Fullnes");
        PlayerPrefs.DeleteKey("Warm");
        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
        {
            ClearItem(it);
        }

        foreach (var slot in Slots.Keys)
        {
            PlayerPrefs.DeleteKey(slot.ToString());
        }
        PlayerPrefs.SetString("tutor", "true");
        PlayerPrefs.SetInt("t", 1);
        isReloading = true;
    }

    private void ClearItem(ItemType it)
    {
        PlayerPrefs.DeleteKey("item" + ((int) it).ToString());
    }

    /// <summary>
    /// Pausing stops time, hides the joystick and switches to menu music; stepping volume is cut to
    /// a tenth only when leaving Play and multiplied by ten only when leaving Pause, so repeated
    /// calls don't compound, e.g. 1.0 to 0.1 and back to 1.0.
    /// </summary>
    public void SetPause(bool on)
    {
        if (on)
        {
            if (playerData.gameState == GameState.Play)
                soundStep.volume *= 0.1f;
            Time.timeScale = 0f;
            playerData.gameState = GameState.Pause;
            HideJOY();
            soundMenu.Play();
            soundMain.Stop();
        }
        else
        {
            if (playerData.gameState == GameState.Pause)
                soundStep.volume *= 10f;
            Time.timeScale = 1f;
            playerData.gameState = GameState.Play;
            ShowJOY();
            soundMenu.Stop();
            soundMain.Play();
        }
    }

	/// <summary>
	/// Only the "pause" reason is counted, and ShowNow runs on every third one (counts 3, 6, 9, and
	/// so on).
	/// </summary>
	public void ADSCounter(String reason) 
	{
		if (reason == "pause")
		{
			print (reason + ": " + pauseCounter);
			pauseCounter++;
			if (pauseCounter % 3 == 0)
			{
				GBNHZshow.Instance.ShowNow ();
			}
		}
	}
    /// <summary>
    /// True when doMakeBots is set and botNum is still below botMax.
    /// </summary>
    public bool CanMakeBot()
    {
		return doMakeBots && (botNum < botMax);
	}

    private void LoadTravelRocks()
    {
        List<GameObject> lg = new List<GameObject>();
    }

    /// <summary>
    /// Keys "Mapa1", "Mapa2" and so on match PMapa[0], PMapa[1] and onward; each saved key hides
    /// its map part.
    /// </summary>
    private void LoadPartsOfMap()
    {
        for (int i = 0; i < PMapa.Length; i++)
        {
            if (PlayerPrefs.HasKey("Mapa" + (i+1).ToString()))
            {
                PMapa[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fists must be looted before it is equipped because Equip reads its backpack entry.
    /// </summary>
    private void LoadStartingLoots()
    {
        LootTheItem(ItemType.Fists);
        Equip(ItemType.Fists);
    }

    /// <summary>
    /// playerController must be set in the Inspector before this runs; the objects named
    /// "FPSController" and "Creator" must exist in the scene.
    /// </summary>
    private void Awake()
    {

        playerData = GetComponent<PlayerData>();
        playerController.playerData = playerData;

        pltr = GameObject.Find("FPSController").GetComponent<Transform>();

        creator = GameObject.Find("Creator").GetComponent<Creator>();
        creatorTr = GameObject.Find("Creator").GetComponent<Transform>();
    }

    /// <summary>
    /// Order matters: Fists comes first so LoadAllItems can skip it, and the intro appears only
    /// until LoadMission has set "tutor_".
    /// </summary>
    void Start()
    {
        LoadStartingLoots();

        if(PlayerPrefs.GetInt("tutor_", 0) == 0)
        {
            HideJOY();
            LoadMission();
        }
        LoadAllItems();
        LoadPartsOfMap();
        LoadTravelRocks();
    }

    private void DayNightIndicatorControl()
    {
        // Turns the indicator by 180 minus stime degrees, e.g. stime 90 gives 90.
        dayNightIndicator.rotation = Quaternion.Euler(0,0,180-daynight.stime);
        dayCounter.text = "DAY " + Day;
    }

    void FixedUpdate()
    {
        playerData.UpdateStats();

        if (Input.GetKeyDown(KeyCode.P))
        {
            // Pressing P adds 1,000,000 to scores.
            scores += 1000000;
        }

        DayNightIndicatorControl();
    }

    void Update()
    {
        if (isReloading)
        {
            // Unscaled time keeps the countdown running even when a pause has set timeScale to 0.
            reloadTimer += Time.unscaledDeltaTime;
            if(reloadTimer > 0.7f)
            {
                Application.LoadLevel("game");
                Time.timeScale = 1f;
                isReloading = false;
            }
        }
    }
}

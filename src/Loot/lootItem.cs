/*
 * Makes a scene object lootable. Start may fill whatToLoot with random catalogue items chosen by
 * grade, and SetGradeK must run before the GenLoot calls because it fills the table they read. A
 * repeating timer then restores canLoot after a cooldown and removes or disables the object once
 * lootsCount is used up. Nothing here clears canLoot or lowers lootsCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LootItem : MonoBehaviour {

	public ItemType type = ItemType.HealthPack;

	public bool own;
	public List<CraftingIngredient> whatToLoot = new List<CraftingIngredient>();

	public bool isEventTrigger;

	public bool isFinite = true;

	public int lootsCount = 1;

	public bool canLoot = true;

	public bool doDestroyObject = true;

	public bool hasRefreshingPeriod = true;

	public float refreshingPeriod = 5f;

	float refreshingTimer;

	public float slowRepeatRate = 1f;

	public int CurrenSize;
	public int MaxSize = 5;
	public bool IsWater;

	public int RandomK = 60;

	public bool IsMoneyTresure;
	public bool IsMimic;
	public itemsGrade Grade;

	public int[] startCount;

	public float[] P;

	public int money;

	/// <summary>
	/// Rebuilds the table for the grade: for the low, normal and rare tiers it sets a percent
	/// chance, a number of rolls (slots) and a count range. A grade not listed keeps an all-zero
	/// table, so every slot count is 0 and no loot is generated.
	/// </summary>
	public void SetGradeK()
	{
		chance = new Chance ();
		switch (Grade) {
		case itemsGrade.Map:
				chance.countLSlot = 1;
				chance.countLObjmin = 2;
				chance.countLObjmax = 8;
				chance.countNSlot = 1;
				chance.countNObjmin = 1;
				chance.countNObjmax = 2;
				chance.countRSlot = 1;
				chance.countRObjmin = 1;
				chance.countRObjmax = 2;
				chance.LowK = 50f;
				chance.NormalK = 15f;
				chance.Rare = 5f;
				break;
		case itemsGrade.Low:
			chance.countLSlot = 2;
			chance.countLObjmin = 2;
			chance.countLObjmax = 8;
			chance.countNSlot = 1;
			chance.countNObjmin = 1;
			chance.countNObjmax = 2;
			chance.countRSlot = 0;
			chance.countRObjmin = 0;
			chance.countRObjmax = 0;
			chance.LowK = 100f;
			chance.NormalK = 25f;
			chance.Rare = -1f;
			break;
		case itemsGrade.Normal:
				chance.countLSlot = 2;
				chance.countLObjmin = 2;
				chance.countLObjmax = 8;
				chance.countNSlot = 1;
				chance.countNObjmin = 1;
				chance.countNObjmax = 2;
				chance.countRSlot = 1;
				chance.countRObjmin = 1;
				chance.countRObjmax = 2;
				chance.LowK = 100f;
				chance.NormalK = 75f;
				chance.Rare = 10f;
				break;
		case itemsGrade.Rare:
					chance.countLSlot = 2;
					chance.countLObjmin = 2;
					chance.countLObjmax = 8;
					chance.countNSlot = 2;
					chance.countNObjmin = 1;
					chance.countNObjmax = 2;
					chance.countRSlot = 1;
					chance.countRObjmin = 1;
					chance.countRObjmax = 2;
					chance.LowK = 100f;
					chance.NormalK = 75f;
					chance.Rare = 50f;
					break;
		}
	}

	struct Chance
	{
		public float LowK;
		public int countLSlot;
		public int countLObjmin;
		public int countLObjmax;
		public float NormalK;
		public int countNSlot;
		public int countNObjmin;
		public int countNObjmax;
		public float Rare;
		public int countRSlot;
		public int countRObjmin;
		public int countRObjmax;
	}

	Chance chance;

	/// <summary>
	/// Rolls countSlot times, and a roll succeeds when an integer from 0 to 99 is at most K. So K =
	/// 100 always succeeds, K = -1 never does, and K = 15 succeeds for 16 of the 100 values. A
	/// success picks a random catalogue item of the given grade and also writes it to this
	/// component's type field. Its count runs from min to max - 1, e.g. 2..7 for 2 and 8, because
	/// integer Random.Range excludes max.
	/// </summary>
	public void GenLoot (float K, int min,int max, itemsGrade Grade,int countSlot)
	{

		for (int i = 0; i < countSlot; i++) {
			
			if (UnityEngine.Random.Range (0, 100) <= K) {
				CraftingIngredient ingredient = new CraftingIngredient ();
				List<ItemType> types = new List<ItemType> ();
				foreach (ItemType type in ItemsSetup.Instance.itemsDictionary.Keys) {
					ItemStats o = ItemsSetup.Instance.itemsDictionary [type];
					if (o.Grade == Grade) {
						types.Add (type);
					}
				}
				type = types[UnityEngine.Random.Range (0, types.Count)];

				ingredient.type = type;
				ingredient.count = UnityEngine.Random.Range (min, max);
				whatToLoot.Add (ingredient);
			}
		}
	}

	// Use this for initialization
	void Start () {
		SetGradeK ();

		// Random contents are generated only for objects that stay in place and are not marked
		// own; other objects keep the whatToLoot list set in the inspector.
		if (!doDestroyObject) {
			if (!own) {
				GenLoot (chance.LowK, chance.countLObjmin, chance.countLObjmax, itemsGrade.Low, chance.countLSlot);
				GenLoot (chance.NormalK, chance.countNObjmin, chance.countNObjmax, itemsGrade.Normal, chance.countNSlot); // Обычный грейд
				GenLoot (chance.Rare, chance.countRObjmin, chance.countRObjmax, itemsGrade.Rare, chance.countRSlot);
			}
		}


		refreshingTimer = refreshingPeriod;
		// The timer runs only for multi-use objects; a single-loot object never gets SlowUpdate.
		if ((lootsCount > 1) && hasRefreshingPeriod) {
			InvokeRepeating("SlowUpdate", slowRepeatRate, slowRepeatRate);
		}

		gameObject.tag = "Loot";
	}

	void SlowUpdate(){
		if (lootsCount <= 0) {
			if (doDestroyObject) {
				if (isFinite == false) {
					Destroy (gameObject);
				}
			}else{
				enabled = false;
			}
		}
		if (canLoot == false) {
			// The cooldown counts down by the repeat interval: refreshingPeriod 5 with
			// slowRepeatRate 1 makes the object lootable again on the fifth call.
			refreshingTimer -= slowRepeatRate;
			if(refreshingTimer <= 0f){
				canLoot = true;
				refreshingTimer = refreshingPeriod;
			}
		}
	}
}

/*
 * Harvestable resource. ChangeHealth applies damage, updates the shared resource health bar and
 * plays a cutting sound. When health reaches zero, DestroyTree grants loot, score and XP, then
 * either refills the resource or removes it. Water sources skip health entirely and give loot on
 * every hit.
 */
using UnityEngine;



public class TreeController : MonoBehaviour {
	public bool isWater;
	public bool isRandom;
	public bool isNonDestroyed;
	
	public int treeHealthMax = 5;
	public float treeHealth;
	public float ArmorClassW = 1;
	public float ArmorClassS = 1;
	public float ArmorClassD = 1;

	public int scores = 10;
	public CraftingRecipe loot;
	public float[] P;
	public int[] startCount; 

	public AudioSource chopSound;
	private Vector3 position;

	void Start ()
	{
		// Replaces the inspector value, so every resource awards 1 score and 1 XP.
		scores = 1;
		treeHealth = treeHealthMax;
		gameObject.tag = "Tree";
	}

	public void ChangeHealth(float amount)
	{
		if(isWater){
			TakeLoot();
		}else{
			treeHealth += amount;
			if (treeHealth <= 0) 
			{
				DestroyTree();
			}

			GameController.Instance.healthBarForResources.SetValue(treeHealth/treeHealthMax);
			
			if(chopSound != null){
				chopSound.Play();
			}else{
				// Without its own sound, the first loot ingredient chooses between the wood and
				// stone cutting sounds.
				if(loot.ingredients[0].type == ItemType.Wood){
					GameController.Instance.soundWoodCut.Play();
				}else{
					GameController.Instance.soundStoneCut.Play();
				}
			}
		}
	}
	void DestroyTree() 
	{
		TakeLoot();
		GameController.Instance.scores += scores;
		GameController.Instance.PlayerXPAdd(scores);
		
		// Non-destroyed resources refill so they can be harvested again.
		if(isNonDestroyed){
			treeHealth = treeHealthMax;
		}else{
			BuildSaver.Instance.ClearBuild(gameObject);
			Destroy(gameObject);
		}
	}
	void TakeLoot()
	{
		if(!isRandom){
			for(int i = 0; i<loot.ingredients.Length; i++){
				GameController.Instance.LootTheItem(loot.ingredients[i].type,loot.ingredients[i].count);
			}
		}else{
			for(int i = 0; i<loot.ingredients.Length; i++){
				// Random loot starts at startCount[i], then adds one for each unit up to the
				// recipe count with a P[i] percent chance; for example, start 1, count 3 and P 50
				// yield 1 to 3. P and startCount are indexed the same way as ingredients.
				int count = startCount[i];
				for(int j = startCount[i]+1;j<=loot.ingredients[i].count;j++){
					if(Random.Range(0,100)<P[i]){
						count++;
					}
				}
				GameController.Instance.LootTheItem(loot.ingredients[i].type,count);
			}
		}
	}
}

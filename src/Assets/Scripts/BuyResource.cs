/*
 * Shop entry that fills its labels in Awake from the sprite, item name, cost and count. BuyR
 * spends gc.scores to loot count units of itemt. A purchase needs enough scores plus either a free
 * inventory slot or an existing stack of that type. Otherwise the full-inventory notice shows for
 * one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyResource : MonoBehaviour
{
	public GameController gc;
	public Image imgRes;
	public Text txtRes;
	public Text txtCount;
	public Text txtCost;
	
	public ItemType itemt;
	public int count;
	public int cost;
	public string txt;

	public Sprite sp;
	
	void Awake()
    {
		imgRes.sprite = sp;
		txtRes.text = ItemsSetup.Instance.GetName(itemt);
		txtCost.text = cost.ToString();
		txtCount.text = "x" + count.ToString();
	}
	
	public void BuyR()
	{
		if(gc.scores >= cost)
		{
			bool g = false;
			if(GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
			{
				g = true;
			}
			else if(InventoryBackpack.Instance.HaveItem(itemt))
			{
				g = true;
			}
			
			if(g)
			{
                LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", itemt.ToString());
				// Each unit is looted separately, so count 3 calls LootTheItem three times, while
				// scores drop by cost only once.
				for(int i = 0; i < count; i++)
				{
					gc.LootTheItem(itemt);
				}
				gc.scores-=cost;
			}
			else
			{
				StartCoroutine(InventoryIsFull());
			}
						
			
		}
	}
	 private IEnumerator InventoryIsFull()
    {
		           
        // Skips when the notice is already showing, so repeated failed purchases don't stack
        // timers.
        if (!gc.inventoryIsFullInfo.activeInHierarchy)
        {
            gc.inventoryIsFullInfo.SetActive(true);
            yield return new WaitForSeconds(1f);
			gc.inventoryIsFullInfo.SetActive(false);
        }
    }
}

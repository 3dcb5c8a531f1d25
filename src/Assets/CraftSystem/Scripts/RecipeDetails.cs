/*
 * Drives the recipe detail panel. Set loads a CraftingRecipe, shows its result icon and name, and
 * lays its ingredients and needed items into a fixed pool of child IngredientItem slots.
 * UpdateCount refreshes those slots. CheckCanCraft combines player level, inventory space, slot
 * flags, nearby crafting objects and campfire access into one verdict, and writes the reason onto
 * the craft button. Craft checks again and hands CraftTheItem to GameController's work animation;
 * CraftTheItem then crafts and wears down one tool weapon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecipeDetails : MonoBehaviour 
{
	public static RecipeDetails Instance
	{
		get
		{
            if (_instance == null) _instance = FindObjectOfType<RecipeDetails>();
            return _instance;
		}
	}

    public Image icon;
    public Text Recname;
    public Image CraftButton;
    public Text CraftButtonText;
    public Text AttText;
    public AudioSource soundCraft;

    /// <summary>
    /// The slot pool is looked up once, on first access. GetComponentsInChildren without
    /// includeInactive skips slots that are inactive at that moment, so those slots never enter the
    /// cached array.
    /// </summary>
    private IngredientItem[] _ingredients;
    public IngredientItem[] ingredients
    {
        get
        {
            if (_ingredients == null)
                _ingredients = GetComponentsInChildren<IngredientItem>();
            return _ingredients;
        }
    }

    public CraftingRecipe recipe;


    public void Set (CraftingRecipe rcp)
    {
        recipe = rcp;

        icon.sprite = ItemsSetup.Instance.GetItemSprite(rcp.result);

        Recname.text = ItemsSetup.Instance.GetName(rcp.result);
        
        // Slots are filled by position: slot i shows ingredient i. Slots past the ingredient count
        // are hidden here and reused below.
        for (int i = 0; i < ingredients.Length; i++)
        {
            if (i<rcp.ingredients.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.ingredients[i]);
            }
            else
            {
                ingredients[i].gameObject.SetActive(false);
            }

        }

        // Needed items take the slots after the ingredients, with j counting them from zero.
        // Example with 2 ingredients, 2 needed items and 5 slots: slot 2 shows needed item 0, slot
        // 3 is set to needed item 1 but hidden because j > 0, and slot 4 is hidden.
        int j = 0;
        for (int i = rcp.ingredients.Length; i < ingredients.Length; i++)
        {
            if (j < rcp.needItems.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.needItems[j]);
            }
            else
            {
                ingredients[i].gameObject.SetActive(false);
            }
            if (j > 0)
            {
                ingredients[i].gameObject.SetActive(false);
            }
            j++;
        }
        // UpdateCount runs first so the slots are refreshed before CheckCanCraft reads their
        // isEnough flags. A red button keeps whatever reason text CheckCanCraft wrote.
        UpdateCount();
        if (!CheckCanCraft())
        {
            CraftButton.color = Color.red;
        }
        else
        {
            AttText.enabled = false;
            CraftButton.color = Color.white;
        }
    }

    public void UpdateCount()
    {
        for (int i = 0; i < recipe.ingredients.Length; i++) {
            ingredients[i].UpdateCount();
        }
        int z = recipe.ingredients.Length;
        // Needed items are scanned in order. The first whose slot reports isEnough hides every
        // needed-item slot and shows only its own; if none is enough, the visibility from Set
        // stays. Slot i + z is indexed directly, so the pool must hold at least as many slots as
        // ingredients plus needed items.
        for (int i = 0; i < recipe.needItems.Length; i++)
        {
            ingredients[i+z].UpdateContains();
            if (ingredients[i + z].isEnough)
            {
                for (int j = 0; j < recipe.needItems.Length; j++)
                {
                    ingredients[j + z].gameObject.SetActive(false);
                }
                ingredients[i + z].gameObject.SetActive(true);
                break;
            }
        }
    }

    public void Craft()
    {

        // Checked again because the inventory or surroundings may have changed since Set.
        // CraftTheItem is passed along with the cooldown instead of being called here.
        if (CheckCanCraft())
        {
            soundCraft.Play();
            StartCoroutine(GameController.Instance.WorkAnimation(CraftTheItem, GameController.Instance.craftCooldown));
            
        }
    }

    private void CraftTheItem()
    {
        GameController.Instance.CraftItem(recipe);
        // Tools wear only when GameController reports canloot. The first needed item found in the
        // backpack is handled, and the loop ends either way; a non-weapon (index -1) is looked up
        // among nearby crafting objects.
        if (GameController.Instance.canloot)
        {
            GameController.Instance.weaponController.UpdateBullet();
            for (int i = 0; i < recipe.needItems.Length; i++)
            {
                if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.needItems[i]))
                {

                    int j = GameController.Instance.weaponController.GetNumber(recipe.needItems[i]);
                    if (j == -1)
                    {
                        j = GameController.Instance.playerController.GetCraftingObject(recipe.needItems[i]);
                        break;
                    }
                    else
                    {
                        Weapon _w = GameController.Instance.weaponController.weapons[j];
                        // Each craft costs 5 durability. Example: 7 becomes 2, and the next craft
                        // gives -3. Durability is then reset to max and one of the item is
                        // consumed; if that was the equipped weapon and none remain, fists are
                        // equipped.
                        _w.Durability -= 5;
                        if (_w.Durability <= 0)
                        {
                            _w.Durability = _w.DurabilityMax;
                            GameController.Instance.ConsumeItem(_w.itemType);

                            if (GameController.Instance.weaponController.currentWeaponType == _w.itemType && (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(_w.itemType)))
                            {
                                GameController.Instance.Equip(ItemType.Fists);
                            }
                        }

                    }
                    break;
                }
            }

            LANRIDORFlurry.Instance.pSetEventKeyVal("Craft Item", recipe.result.ToString());
        }
    } 

    private static RecipeDetails _instance;

    /// <summary>
    /// Returns the verdict and, as a side effect, writes the blocking reason into CraftButtonText.
    /// Checks run in order: level, inventory space, needed items, ingredients, campfire. Failing
    /// the needed-item or ingredient check leaves the text at "Craft".
    /// </summary>
    public bool CheckCanCraft()
    {
        bool isMayCraft = true;

        if (GameController.Instance.playerLVL >= recipe.LvlNeed) {
            CraftButtonText.text = "Craft";
            // A full inventory still allows crafting when the result type is already in the
            // backpack. AttText is shown in both cases.
            if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
            {
                isMayCraft = true;
            }
            else
            {
                isMayCraft = false;
                AttText.enabled = true;
                if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.result))
                {
                    isMayCraft = true;
                }
                else
                {
                    CraftButtonText.text = "Inventory    is full";
                }
            }

            if (isMayCraft)
            {
                // At least one needed item must be covered, either by its slot's isEnough or by a
                // nearby crafting object of that type. A recipe with no needed items skips this
                // loop and passes.
                for (int i = recipe.ingredients.Length; i < recipe.needItems.Length + recipe.ingredients.Length; i++)
                {
                    isMayCraft = false;

                    if (ingredients[i].isEnough)
                    {
                        isMayCraft = true;
                        break;
                    }
                    else if (GameController.Instance.playerController.GetCraftingObject(ingredients[i].Type)!=-1)
                    {
                        isMayCraft = true;
                        break;
                    }
                }
            }

            if (isMayCraft)
            {
                for (int i = 0; i < recipe.ingredients.Length; i++)
                {
                    if (!ingredients[i].isEnough)
                    {
                        isMayCraft = false;
                        break;
                    }
                  
                }
            }

            if (recipe.recList == RecipeList.Cook && GameController.Instance.canCook != true)
            {
                isMayCraft = false;
                CraftButtonText.text = "Campfire is required";
            }
        }
        else
        {
            isMayCraft = false;
            // Example: LvlNeed 5 with player level 3 gives "Level 5 is required" and returns false
            // without running the other checks.
            CraftButtonText.text = "Level " + recipe.LvlNeed+ " is required";
        }
        return isMayCraft;
    }



   
}

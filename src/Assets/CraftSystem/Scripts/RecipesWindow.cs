/*
 * Builds the recipe list. It clears the grid, instantiates one RecipeItem per recipe of the chosen
 * list, and selects the first entry so the detail panel is filled. It then tints each button by
 * whether the backpack and nearby crafting objects cover that recipe. OnEnable filters by the
 * player's current recipe list and changeReclist by a list name given as a string. Start marks the
 * window as started and calls OnEnable itself, because Unity runs the first OnEnable before Start.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
    
public class RecipesWindow : MonoBehaviour 
{
    public static RecipesWindow Instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<RecipesWindow>();
            return _instance;
        }
    }
    public GameObject recipeItemPrefab;
    public Transform recipesGridTrf;

    public List<RecipeItem> recipeItems;

    private bool isStarted = false;
    private bool isInitialized = false;

    public Color activeColor = Color.white;
    public Color inactiveColor = Color.gray;

    public Sprite ActiveSprite;
    public Sprite inActiveSprite;

    public PlayerData pdata;

    private static RecipesWindow _instance;


    void Start()
    {

        isStarted = true;
        OnEnable();
    }

    //Each child chlid[i].delete; 
    public void DeleteChildrens(Transform tr)
    {
       // Only active entries are found. Destroy removes them at the end of the frame, after the
       // new entries have been added.
       RecipeItem[] rs = tr.GetComponentsInChildren<RecipeItem>();
        for (int i = 0; i < rs.Length; i++)
        {
            Destroy(rs[i].gameObject);
        }
    }

    void OnEnable()
    {
        DeleteChildrens(recipesGridTrf);
        
        // The list is rebuilt only after Start has run; before that, this call only clears the
        // grid.
        if (!isInitialized && isStarted)
        {
            recipeItems = new List<RecipeItem>();

            foreach (CraftingRecipe rcp in ItemsSetup.Instance.recipes)
            {
                if (rcp.recList == GameController.Instance.playerData.recList)
                {
                    GameObject recItemGO = Instantiate(recipeItemPrefab);
                    RecipeItem ri = recItemGO.GetComponent<RecipeItem>();
                    ri.craftingRecipe = rcp;
                    ri.transform.SetParent(recipesGridTrf, false);

                    // Every recipe result needs an entry in ItemsSetup's itemsDictionary, or the
                    // indexer throws. The result name is also put in front of the clone's object
                    // name.
                    ri.text.text = ItemsSetup.Instance.itemsDictionary[rcp.result].itemName;
                    ri.name = ri.text.text + ri.name;
                    recipeItems.Add(ri);
                }

            }
        }
        if (recipeItems!=null&&recipeItems.Count>0)
        {
            recipeItems.First().ItemClick();
        }
        UpdateAvailability();
    }

    public void changeReclist(string recipetype)
    {
        DeleteChildrens(recipesGridTrf);

        if (!isInitialized && isStarted)
        {
            recipeItems = new List<RecipeItem>();

            foreach (CraftingRecipe rcp in ItemsSetup.Instance.recipes)
            {
                // Compares enum names, so recipetype must match a RecipeList member spelled
                // exactly, for example "Cook".
                if (rcp.recList.ToString() == recipetype)
                {
                    GameObject recItemGO = Instantiate(recipeItemPrefab);
                    RecipeItem ri = recItemGO.GetComponent<RecipeItem>();
                    ri.craftingRecipe = rcp;
                    ri.transform.SetParent(recipesGridTrf, false);

                    ri.text.text = ItemsSetup.Instance.itemsDictionary[rcp.result].itemName;
                    ri.name = ri.text.text + ri.name;
                    recipeItems.Add(ri);
                }

            }
        }
        if (recipeItems != null && recipeItems.Count > 0)
        {
            recipeItems.First().ItemClick();
        }
        UpdateAvailability();
    }

    public void UpdateAvailability()
    {
        // A recipe counts as available only if every ingredient is in the backpack with at least
        // its count. Every needed item must also be in the backpack or present as a nearby
        // crafting object.
        foreach (RecipeItem ri in recipeItems)
        {
            bool b = true;

            foreach (CraftingIngredient ingr in ri.craftingRecipe.ingredients)
            {
                if (
                    !InventoryBackpack.Instance.itemsDictionary.ContainsKey(ingr.type) ||
                    ingr.count > InventoryBackpack.Instance.itemsDictionary[ingr.type].count
                ) { b = false; break; }
            }

            if (b)
            {
                foreach (ItemType itmType in ri.craftingRecipe.needItems)
                {
                    if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(itmType) && GameController.Instance.playerController.GetCraftingObject(itmType) == -1)
                    {
                        b = false; break;
                    }
                   
                }
            }

            // ColorBlock is a struct, so it is copied, edited and assigned back. The highlight
            // uses the same color, so hovering does not change the tint.
            ColorBlock cb = ri.button.colors;
            cb.normalColor = b ? activeColor : inactiveColor;
            cb.highlightedColor = cb.normalColor;
            ri.button.colors = cb;
        }
    }
}

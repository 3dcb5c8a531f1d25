/*
 * Tests the crafting window, the recipe details card, campfire cooking and the craft data loader
 * by driving a running game through host commands. Island.Play is given the items to hold.
 * Island.Run sends commands that call methods on objects found by path, move the player or let
 * simulated time pass. The asserts then read labels, colours, item counts and component fields.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftTests
{
    /// <summary>
    /// Paths shared by the helpers. Each listed recipe is a clone named after the recipe, as in
    /// Grid + "Axe" + "Recipe(Clone)".
    /// </summary>
    const string Grid = "Canvas/Game/Inventory/Recipes/Grid/", Details = "Canvas/Game/Inventory/Details/";

    static void OpenInventory()
    {
        // Hides the playing panel, shows the inventory and lets 0.1 seconds pass before the test
        // reads it.
        Island.Run("call Canvas/Game/Playing GameObject SetActive false", "call Canvas/Game/Inventory GameObject SetActive true", "wait 0.1");
    }

    static void Choose(string recipe)
    {
        // The path is quoted because recipe names such as Pick Axe contain a space.
        Island.Run("call \"" + Grid + recipe + "Recipe(Clone)\" RecipeItem ItemClick");
    }

    static string Text(string path)
    {
        return IslandHost.Find(Details + path).GetComponent<Text>().text;
    }

    static Color ButtonColor(string recipe)
    {
        // Tells craftable recipes from the rest. With Wood 2 and Stone 1, the Axe, which needs
        // Wood x2 and Stone x1, is white, while Pick Axe is gray.
        return IslandHost.Find(Grid + recipe + "Recipe(Clone)").GetComponent<Button>().colors.normalColor;
    }

    static string[] Listed()
    {
        return RecipesWindow.Instance.recipeItems.Select(r => r.name).ToArray();
    }

    [Fact]
    public void CraftWindowListsTheRecipesOfItsListAndColoursThem()
    {
        Island.Play("Wood 2", "Stone 1");
        OpenInventory();

        // The Main list holds 11 recipes, with Axe first and Pick Axe second.
        Assert.Equal(11, Listed().Length);
        Assert.Equal(new[] { "AxeRecipe(Clone)", "Pick AxeRecipe(Clone)" }, Listed().Take(2));
        Assert.Equal(Color.white, ButtonColor("Axe"));
        Assert.Equal(Color.gray, ButtonColor("Pick Axe"));

        // After switching to Cook and clicking tab 1, the list and the grid's children must match,
        // the details must show Fried Meat and the tab sprites must swap.
        Island.Run("call Canvas/Game/Inventory/Recipes RecipesWindow changeReclist Cook", "call Canvas/Game/Inventory/Recipes/Tabs CraftButtonSwicth OnClick 1", "wait 0.1");
        Assert.Equal(new[] { "Fried MeatRecipe(Clone)", "Heal PotionRecipe(Clone)" }, Listed());
        Assert.Equal(new[] { "Fried MeatRecipe(Clone)", "Heal PotionRecipe(Clone)" }, RecipesWindow.Instance.recipesGridTrf.GetComponentsInChildren<RecipeItem>().Select(r => r.name));
        Assert.Equal("Fried Meat", Text("Name"));
        Assert.Equal("TabInactive", IslandHost.Find("Canvas/Game/Inventory/Recipes/Tabs/Main").GetComponent<Image>().sprite.name);
        Assert.Equal("TabActive", IslandHost.Find("Canvas/Game/Inventory/Recipes/Tabs/Cook").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void CraftingWaitsThenSwapsIngredientsForTheResultAndWearsTheTool()
    {
        // Pick Axe shows held/needed counts, 5/2 for wood and 4/2 for stone, and the Axe as a tool
        // ingredient without a count.
        Island.Play("Wood 5", "Stone 4", "Axe 1");
        Island.Run("call GameController GameController Equip Axe");
        Weapon axe = IslandHost.Find("FPSController/Main Camera/Arm/Axe").GetComponent<Weapon>();
        axe.Durability = 10;
        OpenInventory();
        Choose("Pick Axe");
        Assert.Equal(new[] { "5/2", "4/2", "Axe" }, new[] { Text("Ingredient1/Count"), Text("Ingredient2/Count"), Text("Ingredient3/Count") });

        // Crafting is not instant. After 1 second no pick axe exists; by 2.5 seconds one does,
        // wood has gone from 5 to 3, stone from 4 to 2, the axe is kept and its durability has
        // dropped from 10 to 5.
        Island.Run("call Canvas/Game/Inventory/Details RecipeDetails Craft", "wait 1");
        Assert.Equal(0, Island.Count(ItemType.PickAxe));
        Island.Run("wait 1.5");
        Assert.Equal(new[] { 1, 3, 2, 1 }, new[] { Island.Count(ItemType.PickAxe), Island.Count(ItemType.Wood), Island.Count(ItemType.Stone), Island.Count(ItemType.Axe) });
        Assert.Equal(5, axe.Durability);

        // A second craft takes the durability from 5 to 0. The axe is then gone, the current
        // weapon falls back to Fists and the tool's count turns red.
        Island.Run("call Canvas/Game/Inventory/Details RecipeDetails Craft", "wait 2.5");
        Assert.Equal(2, Island.Count(ItemType.PickAxe));
        Assert.Equal(0, Island.Count(ItemType.Axe));
        Assert.Equal(ItemType.Fists, GameController.Instance.weaponController.currentWeaponType);
        Assert.Equal(Color.red, IslandHost.Find(Details + "Ingredient3/Count").GetComponent<Text>().color);
    }

    [Fact]
    public void CraftIsRefusedWithItsText()
    {
        // With no stone and no axe, the Pick Axe craft is refused: the button turns red and wood
        // stays at 3.
        Island.Play("Wood 3", "Fiber 3", "Meat 1");
        OpenInventory();
        Choose("Pick Axe");
        Island.Run("call Canvas/Game/Inventory/Details RecipeDetails Craft", "wait 2.5");
        Assert.Equal(Color.red, IslandHost.Find(Details + "Craft").GetComponent<Image>().color);
        Assert.Equal(new[] { 0, 3 }, new[] { Island.Count(ItemType.PickAxe), Island.Count(ItemType.Wood) });

        // A refusal names its reason on the button label. Bow needs level 2, and the Cook list
        // away from a campfire needs a campfire.
        Choose("Bow");
        Assert.Equal("Level 2 is required", Text("Craft/Label"));
        Island.Run("call Canvas/Game/Inventory/Recipes RecipesWindow changeReclist Cook");
        Assert.Equal("Campfire is required", Text("Craft/Label"));

        // Looting eleven more kinds fills the backpack. The Axe is then refused with the
        // full-inventory text, spaces as shown, while Arrow, already one of the held stacks, still
        // reads Craft.
        foreach (string stack in "Stone Stick Flint Flower Iron Charcoal Leather AnimalSkin Fish Bottle Arrow".Split(' '))
        {
            Island.Run("call GameController GameController LootTheItem " + stack + " 1");
        }
        Island.Run("call Canvas/Game/Inventory/Recipes RecipesWindow changeReclist Main", "wait 0.1");
        Choose("Axe");
        Assert.Equal("Inventory    is full", Text("Craft/Label"));
        Island.Run("call Canvas/Game/Inventory/Details RecipeDetails Craft", "wait 2.5");
        Assert.Equal(new[] { 0, 3 }, new[] { Island.Count(ItemType.Axe), Island.Count(ItemType.Wood) });
        Choose("Arrow");
        Assert.Equal("Craft", Text("Craft/Label"));
    }

    [Fact]
    public void CampfireAreaOpensTheCookListAndLetsTheMeatBeCooked()
    {
        // Cook does nothing away from a campfire, and both meats stay.
        Island.Play("Meat 2");
        Island.Run("call GameController GameController Cook");
        Assert.Equal(2, Island.Count(ItemType.Meat));

        // Moving into the campfire area at (-10, 1, 10) switches to the Cook list, opens the
        // inventory and sets timeScale to 0.
        Island.Run("move FPSController -10 1 10", "wait 0.2");
        Assert.Equal(RecipeList.Cook, GameController.Instance.playerData.recList);
        Assert.True(GameController.Instance.inventorypanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "Fried MeatRecipe(Clone)", "Heal PotionRecipe(Clone)" }, Listed());
        Assert.Equal("Craft", Text("Craft/Label"));

        // Cook then turns one meat into fried meat and closes the inventory.
        Island.Run("call GameController GameController Cook");
        Assert.Equal(new[] { 1, 1 }, new[] { Island.Count(ItemType.Meat), Island.Count(ItemType.FriedMeat) });
        Assert.False(GameController.Instance.inventorypanel.activeSelf);

        // Back at the origin, the list returns to Main and Cook changes nothing.
        Island.Run("move FPSController 0 1 0", "wait 0.2", "call GameController GameController Cook");
        Assert.Equal(RecipeList.Main, GameController.Instance.playerData.recList);
        Assert.Equal(new[] { 1, 1 }, new[] { Island.Count(ItemType.Meat), Island.Count(ItemType.FriedMeat) });
    }

    [Fact]
    public void DataLoaderReadsTheCraftDataAfterItsFrames()
    {
        // The loader has no recipes 0.3 seconds in and six, in file order, by 7.8 seconds.
        // Ingredients read as type and count, for example Wood x2, Stone x1 for the Axe.
        Island.Start("game");
        Island.Run("wait 0.3");
        DataLoader loader = GameController.Instance.GetComponent<DataLoader>();
        Assert.Empty(loader.recipes);

        Island.Run("wait 7.5");
        Assert.Equal(new[] { ItemType.Axe, ItemType.PickAxe, ItemType.Campfire, ItemType.Bow, ItemType.Arrow, ItemType.FriedMeat }, loader.recipes.Select(r => r.result));
        Assert.Equal("Wood x2, Stone x1", string.Join(", ", loader.recipes[0].ingredients.Select(i => i.type + " x" + i.count)));
        Assert.Equal("Meat x1", string.Join(", ", loader.recipes[5].ingredients.Select(i => i.type + " x" + i.count)));
    }

    [Fact]
    public void DataLoaderSkipsTheEmptyLastLineOfItsData()
    {
        // Appends a trailing newline to the shared data file and restores the text in finally, so
        // later tests read the original even if the start fails. FriedMeat must still be the last
        // recipe.
        string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Data", "CraftData.txt"), data = File.ReadAllText(file);
        File.WriteAllText(file, data + "\n");
        try
        {
            Island.Start("game");
            Island.Run("wait 8");
        }
        finally
        {
            File.WriteAllText(file, data);
        }
        Assert.Equal(ItemType.FriedMeat, GameController.Instance.GetComponent<DataLoader>().recipes.Last().result);
    }

    [Fact]
    public void AFullBackpackRefusesARecipeThatNeedsAnOwnedTool()
    {
        // Fourteen stacks fill the backpack. Pick Axe, whose Axe ingredient is already held, is
        // still refused as full.
        Island.Play("Wood 5", "Stone 4", "Axe 1", "Fiber 1", "Stick 1", "Flint 1", "Flower 1", "Iron 1", "Charcoal 1", "Leather 1",
            "AnimalSkin 1", "Fish 1", "Bottle 1", "Arrow 1");
        OpenInventory();
        Choose("Pick Axe");
        Assert.Equal("Inventory    is full", Text("Craft/Label"));
        Assert.Equal(Color.red, IslandHost.Find(Details + "Craft").GetComponent<Image>().color);
    }

    [Fact]
    public void ARecipeWindowListsItsRecipesWhenFirstOpened()
    {
        Island.Play();
        // A copy of the window, made after the game has started, fills its own list with 11
        // recipes within 0.1 seconds.
        RecipesWindow window = Object.Instantiate(IslandHost.Find("Canvas/Game/Inventory/Recipes").GetComponent<RecipesWindow>());
        Island.Run("wait 0.1");
        Assert.Equal(11, window.recipeItems.Count);
    }
}

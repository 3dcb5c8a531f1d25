/// <summary>
/// Names the item types, equipment slots, grades, item uses, build modes, game states, recipe lists
/// and weapon kinds; ItemClass and AnimationType declare no members.
/// </summary>
public enum ItemType {
	/// <summary>
	/// Fists comes first, value 0, so an unset ItemType field holds Fists.
	/// </summary>
	Fists,
	Axe, PickAxe, Knife, Club, Sword, Bow, Arrow, FishingPole,
	Meat, FriedMeat, Fish, Flower, Bottle, AntiRad, HealPotion, HealthPack, FirstAidAdd,
	Wood, Stone, Stick, Fiber, Flint, Iron, Charcoal, Oil, Leather, AnimalSkin,
	CarrotSeed, CornSeed, SunflowerSeed,
	YHat, YBody, YHands,
	Campfire, Boat, well,
	BBed, BBox, BFloor, BMetalTrap, BRoof, BStair, BTable, BTableA, BTableB, BTableM, BTableS, BTableW, BTorch, BWall, BWallSWD, BWallWD, BWallWW
}

public enum Slot {
	head, body, hand, lags, steps
}

public enum ItemClass {
}

public enum itemsGrade {
	Low, Normal, Rare, Map
}

public enum ItemUsingType {
	NotSet, Eat, Use, Equip, Wear, PlayPhrase, Loot, Poot
}

public enum buildMode {
	None, Normal, OnlyFloorCraft
}

public enum GameState {
	Play, Pause
}

public enum RecipeList {
	Main, Cook
}

public enum WeaponType {
	Melee, Bow, Gun, Grenade, FishingRod
}

public enum AnimationType {
}

/*
 * Item stats extended with clothing bonuses to health, energy, warmth and bag slots, plus
 * resistance and the worn slot.
 */
using UnityEngine;

[System.Serializable]
public class ClothesStats : ItemStats {
	[Header ("Параметры одежды")]
	public int AddHealth;
	public int AddEnergy;
	public int AddWarm;//добавляемое число тепла
	public int WarmCoaf;
	public int BagSlotAdd;
	public float Resistance;
	public Slot slot;
}

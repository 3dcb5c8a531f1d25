/*
 * Serializable item stats holding the integer amounts a food restores, each defaulting to zero.
 */
using UnityEngine;

[System.Serializable]
public class FoodStats : ItemStats
{
  public int healingAmount = 0;
  public int energyAmount = 0;
  public int fulnessAmount = 0;
  public int oxygenAmount = 0;
  public int waterAmount = 0;
}

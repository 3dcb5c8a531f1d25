/*
 * A component with two public flags, inWater and inTaigaWater, and no logic of its own.
 */
using UnityEngine;

public class SwimmingController : MonoBehaviour {

	public bool inWater;
	public bool inTaigaWater;
}

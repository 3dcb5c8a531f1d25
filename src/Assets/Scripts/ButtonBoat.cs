/*
 * Leaves whichever boat, airplane or car component the boat object carries, after re-enabling the
 * AudioSource on GameController's pltr. Does nothing when boat is unset.
 */
using UnityEngine;

public class ButtonBoat : MonoBehaviour
{
	public GameObject boat;
    public void SkipBoat()
    {
		if(boat != null)
		{
			GameController.Instance.pltr.GetComponent<AudioSource>().enabled = true;
		if(boat.GetComponent<VehicleBoat>()!= null)
			boat.GetComponent<VehicleBoat>().SetInBoatFalse();
		if(boat.GetComponent<VehicleAirplane>()!= null)
			boat.GetComponent<VehicleAirplane>().SetInCarFalse();
		if(boat.GetComponent<VehicleCar>()!= null)
			boat.GetComponent<VehicleCar>().SetInCarFalse();
		}
    	
    }
}

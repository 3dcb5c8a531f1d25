/*
 * Logs the PlayerController found on FPSController, along with the name of each collider that
 * enters or leaves this trigger.
 */
using UnityEngine;

public class SlowInWater : MonoBehaviour {



void Start () {
}



	void OnTriggerEnter(Collider coll)
    {
        PlayerController _movement = GameObject.Find("FPSController").GetComponent<PlayerController>();
        print(_movement);
        print("in " + coll.name);
    }

    void OnTriggerExit(Collider coll)
    {
        print("out " + coll.name);
    }
}

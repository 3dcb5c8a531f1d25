/*
 * Keeps a static list, shared by every zone, of the radiation zones the player is currently
 * inside. WarmResistance is set to the smallest radiationResistance among them. Entering a zone
 * starts the radiation sound and adds the zone. Leaving a zone removes it and recomputes the
 * minimum. When no zone is left, the sound stops and WarmResistance goes back to 999999.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadiationZone : MonoBehaviour {

    public float radiationResistance = 10f;

    static public List<RadiationZone> availList = new List<RadiationZone>(); 

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            if (!GameController.Instance.soundRadiation.isPlaying)
            {
                GameController.Instance.soundRadiation.Play();
            }

            availList.Add(this);
            // When i is 0, the result is seeded from the first zone so the player's old value
            // cannot leak into the minimum. For example, zones of 10 and 5 give 5.
            for (int i = 0; i < availList.Count; i ++){
                GameController.Instance.playerData.WarmResistance = i == 0 ? availList[i].radiationResistance : Mathf.Min(GameController.Instance.playerData.WarmResistance, availList[i].radiationResistance);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.tag == "Player")
        {
            if (availList.Contains(this))
                availList.Remove(this);
            // Destroyed zones compare equal to null in Unity. Removing them keeps the minimum from
            // reading dead objects.
            availList.RemoveAll(zone => zone == null);

            if (GameController.Instance.soundRadiation.isPlaying && availList.Count == 0)
            {
                GameController.Instance.soundRadiation.Stop();
            }

            // Leaving the zone of 5 while still inside the zone of 10 sets the value back to 10.
            for (int i = 0; i < availList.Count; i++)
            {
                GameController.Instance.playerData.WarmResistance = i == 0 ? availList[i].radiationResistance : Mathf.Min(GameController.Instance.playerData.WarmResistance, availList[i].radiationResistance);
            }

            if (availList.Count == 0)
            {
                GameController.Instance.playerData.WarmResistance = 999999;
            }
        }
    }
}

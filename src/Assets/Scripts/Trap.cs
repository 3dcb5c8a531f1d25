/*
 * One-shot trap: the first Animal or Bot to enter has its health set to zero, and the trap plays a
 * sound, jumps, snaps its two parts shut and removes itself life seconds later.
 */
using UnityEngine;

public class Trap : MonoBehaviour {
	public float life = 10;
	public Transform p1,p2;
	bool isOn;
	void Update(){
		if(isOn){
			life -= Time.deltaTime;
			if(life<0){
				Destroy(gameObject);
			}
		}
	}
	void OnTriggerEnter(Collider col){
		// isOn makes the trap fire only once; later entries are ignored.
		if(!isOn){
			if(col.CompareTag("Animal") || col.CompareTag("Bot")){
				col.GetComponent<BotController>().HealthCurrent = 0;
				GameObject.Find("sndTrap").GetComponent<AudioSource>().Play();
				GetComponent<Rigidbody>().AddForce(0,60,0);
				p1.Rotate(-90,0,0);
				p2.Rotate(90,0,0);
				isOn = true;
			}
		}
	}
}

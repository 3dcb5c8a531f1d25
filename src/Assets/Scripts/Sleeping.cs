/*
 * Runs a six-second sleep sequence on a trigger zone. Entering shows the sleep button, Sleeeep
 * starts the countdown, and Update fades two black overlays in and out while restoring the
 * player's health and energy and advancing the day-night cycle. Awake takes its references from
 * GameController, replacing any inspector values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sleeping : MonoBehaviour {
	public float timer = 0;
	public DayNightSurvival daynight;
	public GameObject textSleeping;
	public Image faderBlack1, faderBlack2;
	private bool isSleeping;
	private float alpha;

	void Awake () {
		timer = 0;
		daynight = GameController.Instance.daynight;
		textSleeping = GameController.Instance.textSleeping;
		faderBlack1 = GameController.Instance.faderBlack1;
		faderBlack2 = GameController.Instance.faderBlack2;
	}

	public void Sleeeep(){
		timer = 6;
		textSleeping.SetActive(true);
		GameController.Instance.HideJOY();
		GameController.Instance.btnSleep.SetActive(false);
		isSleeping = true;
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Player")){
			GameController.Instance.btnSleep.SetActive(true);
		}
	}

	void OnTriggerExit(Collider col){
		if(col.CompareTag("Player")){
			GameController.Instance.btnSleep.SetActive(false);
		}
	}


	void Update () {
		if(timer>0){
			print(alpha+"  "+isSleeping);
			timer -= Time.deltaTime;

			// alpha is |timer-3|-1 clamped to 0..1: the screen is clear until timer 5, darkens to
			// black by 4, stays black from 4 to 2, then clears again by 1; for example, timer 4.5
			// gives 0.5.
			alpha = Mathf.Abs(timer-3)-1;
			if(alpha>1){
				alpha = 1;
			}else if(alpha<0){
				alpha = 0;
				// isSleeping makes the stat restore and the 0.3 passed to AddTime happen once, on
				// the first black frame, rather than on every black frame.
				if(isSleeping){
					GameController.Instance.playerData.healthCurrent = GameController.Instance.playerData.healthMax;
					GameController.Instance.playerData.energyCurrent = GameController.Instance.playerData.energyMax;
					daynight.AddTime(0.3f);
					isSleeping = false;
				}

			}

			faderBlack1.color = new Color(0,0,0,1-alpha);
			faderBlack2.color = new Color(0,0,0,1-alpha);

			// At the end the stats are set again and the joystick comes back; Update then does
			// nothing until the next Sleeeep.
			if(timer<=0){
				timer = 0;

				GameController.Instance.playerData.healthCurrent = GameController.Instance.playerData.healthMax;
				GameController.Instance.playerData.energyCurrent = GameController.Instance.playerData.energyMax;

				GameController.Instance.ShowJOY();
				textSleeping.SetActive(false);
			}
		}
	}
}

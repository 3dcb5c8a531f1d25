/*
 * Shows XP as "current/next-level" text and fills an image with the progress made inside the
 * current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextXP : MonoBehaviour {
	public Image ind;
	private Text txt;
	private GameController gc;
	void Awake () {
		gc = GameController.Instance;
		txt = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// For example, XP 150 between thresholds 100 and 200 gives (150-100)/(200-100) = 0.5.
		ind.fillAmount = (float) (gc.playerXP-gc.playerXPtogetLVLprev) / (gc.playerXPtogetLVL-gc.playerXPtogetLVLprev);
		txt.text = gc.playerXP.ToString()+"/"+gc.playerXPtogetLVL.ToString();
	}
}

using UnityEngine;
using UnityEngine.UI;

public class ScoresText : MonoBehaviour {
	private Text txt;
	// Use this for initialization
	void Awake () {
		txt = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		UpdSc();
	}

	/// <summary>
	/// Polled every frame, so the label follows GameController scores without any change event.
	/// </summary>
	public void UpdSc(){
		txt.text = GameController.Instance.scores.ToString();
	}
}

using UnityEngine;
using UnityEngine.UI;

public class ScrollSizeChange : MonoBehaviour {
	private Scrollbar scroll;
	// Use this for initialization
	void Start () {
		scroll = GetComponent<Scrollbar>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after every Update, so any size set this frame ends as zero.
		scroll.size = 0;
	}
}

using UnityEngine;

public class SimpleRotate : MonoBehaviour {
	public float range = 0.035f;
	public float speed = 1;

	// Update is called once per frame
	void Update () {
		// Scaled by timeScale, so the sway stops while timeScale is zero.
		transform.Rotate(Mathf.Sin(Time.time*speed)*range*Time.timeScale,0,0,Space.Self);
	}
}

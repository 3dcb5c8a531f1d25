/*
 * Moves and rotates a map marker to follow the object named FPSController. Its world x and z map
 * linearly to local x and y, so a player at 0,0 lands at -88, 43.5, and the marker turns by the
 * negative of its yaw. OnEnable repeats the placement so the marker is right as soon as it is
 * shown.
 */
using UnityEngine;

public class MapaPosition : MonoBehaviour {
    Transform tr;
    Transform pltr;
    RectTransform rt;

    public float cx = -88f;
    public float cy = 43.5f;

    public float kx = -0.54473686f;
    public float ky = 0.54210526f;

    void Awake()
    {
        tr = transform;
        pltr = GameObject.Find("FPSController").transform;
       
    }
	
	// Update is called once per frame
	void Update () {
        tr.localPosition = new Vector3(pltr.position.x*kx + cx, pltr.position.z*ky + cy, 0);
        tr.localEulerAngles = new Vector3(0, 0, -pltr.localEulerAngles.y);
    }

    void OnEnable()
    {
        tr.localPosition = new Vector3(pltr.position.x * kx + cx, pltr.position.z * ky + cy, 0);
        tr.localEulerAngles = new Vector3(0, 0, -pltr.localEulerAngles.y);
    }
}

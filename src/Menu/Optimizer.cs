/*
 * Activates tagged objects near this transform and deactivates distant ones, checking steps
 * objects per frame in round-robin order to spread the cost. The tagged set is captured once in
 * Start. FindGameObjectsWithTag returns only active objects, so anything inactive at that moment
 * is never managed.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {


    public float dist;
    public int steps;

    public string tag;

    int x = 0;
    float d, dx, dy;

    GameObject[] gos;
    // Use this for initialization
    void Start () {
        gos = GameObject.FindGameObjectsWithTag(tag);
	}
	
	// Update is called once per frame
	void Update () {
        if (gos.Length == 0)
            return;
        for (int i = 0; i < steps; i++)
        {

            x++;
            if (x >= gos.Length)
            {
                x = 0;
            }

            if (gos[x] != null)
            {
                if (gos[x].layer == 17 || gos[x].layer==4)
                    continue;
                dx = transform.position.x - gos[x].transform.position.x;
                dy = transform.position.z - gos[x].transform.position.z;
                // Squared horizontal distance, so dist is a squared value: dist 2500 keeps objects
                // within 50 units active.
                d = dx * dx + dy * dy;

                if (d < dist)
                {
                    if (!gos[x].activeSelf)
                        gos[x].SetActive(true);
                }
                else
                {
                    if (gos[x].activeSelf)
                        gos[x].SetActive(false);
                }
            }
        }
	}
}

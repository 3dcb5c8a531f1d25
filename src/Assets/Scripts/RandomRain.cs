/*
 * Flips the Rain component's on flag on its own random timer, 20 to 60 s on and 60 to 240 s off,
 * alongside Rain's own timer. Switching off also stops emission at once.
 */
using UnityEngine;

public class RandomRain : MonoBehaviour {

    float t;
    public float timer = 60f;
    Rain rain;

	void Awake () {
	    rain = GetComponent<Rain>();
    }
	
	void Update () {
	t += Time.deltaTime;
	    if (t > timer)
	    {
	        t = 0;
	        rain.on = !rain.on;

	        if (rain.on)
	        {
	            timer = Random.Range(20f, 60f);
	        }
	        else
	        {
                timer = Random.Range(60f, 240f);
                rain.prain.enableEmission = false;
                rain.prain2.enableEmission = false;
            }
	    }
	}
}

/*
 * Plays the greeting clip through the sibling BotController the first time SayHello is called.
 * After that, Update repeats the second clip at random intervals of 4 to 9 seconds for as long as
 * the object is enabled.
 */
using UnityEngine;

public class BearSounds : MonoBehaviour {

    public AudioClip hello;
    public AudioClip heyYou;

    private float heyYouTimer = 0f;

    /// <summary>
    /// Becomes true on the first SayHello. Later calls do nothing, and Update only counts down once
    /// it is set.
    /// </summary>
    private bool meet = false;

	// Use this for initialization
	void Start () {
        heyYouTimer = 0f;

    }
	
	public void SayHello()
    {

        if(!meet)
        {
            transform.gameObject.GetComponent<BotController>().PlaySound(hello);
            // The first repeat comes 4 to 9 seconds after the greeting.
            heyYouTimer = 4f + Random.Range(0f, 5f);
            meet = true;
        }
    }
    void Update () {
        if (meet)
        {
            heyYouTimer -= Time.deltaTime;

            if(heyYouTimer < 0)
            {
                heyYouTimer = 4f + Random.Range(0f, 5f);
                transform.gameObject.GetComponent<BotController>().PlaySound(heyYou);
            }

        }
	}
}

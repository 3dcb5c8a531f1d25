/*
 * Every 180 seconds, calls ShowNow if the player has taken no damage in the last 10 seconds.
 * Either way, the countdown then starts again.
 */
using UnityEngine;

public class HurtCounter : MonoBehaviour
{
    float lastHurt;
    float counter = 60 * 3;

    public void PlayerGetDamage()
    {
        // The time of the latest damage is recorded so Update can measure the quiet gap.
        lastHurt = Time.time;
    }

    void Update()
    {
        counter -= Time.deltaTime;
        if (counter < 0)
        {
            if (Time.time - lastHurt > 10)
            {
                GBNHZshow.Instance.ShowNow();
                counter = 60 * 3;
            }
            else
            {
                counter = 60 * 3;
            }
        }
    }
}

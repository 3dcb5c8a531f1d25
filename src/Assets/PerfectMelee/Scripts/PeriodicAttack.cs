/*
 * Damages the player every period while the player stays inside this trigger. Entering the trigger
 * arms the timer at half a period, and leaving sets it to -1, which stops it.
 */
using UnityEngine;

public class PeriodicAttack : MonoBehaviour
{
    public float damage = 2;
    public float period = 0.5f;

    bool active = false;
    float attackTime = 0; 

    // Update is called once per frame
    void Update()
    {
        // For example, with a period of 0.5 the first hit lands 0.25 s after entering and then
        // every 0.5 s.
        if (attackTime > 0){
            attackTime -= Time.deltaTime;
            if (attackTime < 0){
                GameController.Instance.playerData.ChangeHealth(-damage);
                attackTime = period;
            }
        }

    }

    private void OnTriggerEnter(Collider coll){
        if (coll.tag == "Player"){
            attackTime = period/2;
        }
    }
    private void OnTriggerExit(Collider coll){
        if (coll.tag == "Player"){
            attackTime = -1;
        }
    }

}

/*
 * Each frame casts a ray up to 2000 units straight down from this object. When the ray lands on
 * the object named RiverDno, it marks the sibling SwimmingController as in water and shows the
 * collect-water button once the cooldown started by PickWater has run out.
 */
using UnityEngine;
using UnityEngine.UI;


public class SearchWater : MonoBehaviour {

    public GameObject collectWaterButton;
    float waterCooldown = 0;
    public void PickWater() 
    {
        waterCooldown = 5f;
    }
    void Update () {

        Ray ray = new Ray(this.transform.position, Vector3.down);
        Debug.DrawRay(ray.origin, ray.direction);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000))
        {
            GameObject gameObject = hit.collider.gameObject;
            // The button is hidden first on every hit, so it stays visible only while over
            // RiverDno with the cooldown expired. When the ray hits nothing, the button keeps its
            // previous state.
            collectWaterButton.SetActive(false);
            if (gameObject.name == "RiverDno")
            {
                if (waterCooldown < 0)
                    collectWaterButton.SetActive(true);

                GetComponent<SwimmingController>().inTaigaWater = true;
                GetComponent<SwimmingController>().inWater = true;
            }
            else
            {
                GetComponent<SwimmingController>().inTaigaWater = false;
                GetComponent<SwimmingController>().inWater = false;
            }
            // The cooldown only counts down on frames where the ray hits something.
            if (waterCooldown >= 0)
                waterCooldown -= Time.deltaTime;

        }
    }

}

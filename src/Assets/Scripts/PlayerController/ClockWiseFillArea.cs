/*
 * While the fishing pole is equipped and its fishTimer is positive, shows parent and fills the
 * image by the elapsed fraction; otherwise it hides it. Example: fishTime 4 and fishTimer 1 give
 * 0.75.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClockWiseFillArea : MonoBehaviour
{
    public Image fillArea;
    public GameObject parent;
	private  WeaponController wc;
	void Start()
	{
		wc = GameController.Instance.weaponController;
	}
    void Update()
    {
        if (wc.currentWeaponType == ItemType.FishingPole)
        {
            if (wc.weapons[wc.currentWeaponId].fishTimer > 0)
            {
                parent.SetActive(true);
                fillArea.fillAmount = (wc.weapons[wc.currentWeaponId].fishTime - wc.weapons[wc.currentWeaponId].fishTimer) / wc.weapons[wc.currentWeaponId].fishTime;
            }
            else
            {
                parent.SetActive(false);
            }
        }
        else
        {
            parent.SetActive(false);
        }
    }
    
}

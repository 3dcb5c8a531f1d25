/*
 * Sits on the melee hit collider and applies one strike when it touches an animal or a tree, using
 * the current weapon of the player's WeaponController. Each hit costs one durability point through
 * WeaponsStrenght. It then disables the trigger and marks the swing done, so a swing lands at most
 * once.
 */
using UnityEngine;

public class WeaponTrigger : MonoBehaviour
{
    private WeaponController weaponController;

    void Start()
    {
        weaponController = GameController.Instance.weaponController;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Animal")
        {
            WeaponsStrenght.Instance.Breaking(1);
            weaponController.meleeTrigger.enabled = false;
            BotController botController = other.GetComponent<BotController>();
            if (botController != null)
            {
                // An animal takes a random amount between half and all of the weapon's damage.
                float damageBase = Random.Range(weaponController.weapons[weaponController.currentWeaponId].damage / 2, weaponController.weapons[weaponController.currentWeaponId].damage);
                botController.GetHit(damageBase);
            }
            
            weaponController.meleeTrigger.enabled = false;
            weaponController.weapons[weaponController.currentWeaponId].swingDone = true;
        } else
        if(other.tag == "Tree")
        {
            TreeController treeController = other.GetComponentInParent<TreeController>();
            WeaponsStrenght.Instance.Breaking(1);
            if (!treeController.isWater)
            {
                float damageBaseW = weaponController.weapons[weaponController.currentWeaponId].baseDamage * weaponController.weapons[weaponController.currentWeaponId].ResourcesCoafW;
                float damageBaseS = weaponController.weapons[weaponController.currentWeaponId].baseDamage * weaponController.weapons[weaponController.currentWeaponId].ResourcesCoafS;
                // Trees weight the wood and stone boosts by their own ArmorClassW and ArmorClassS.
                // For example, with baseDamage 10, ResourcesCoafW 2, ResourcesCoafS 0.5,
                // ArmorClassW 1 and ArmorClassS 0, the tree loses 20 health.
                float damageBase = (treeController.ArmorClassW * damageBaseW) + (treeController.ArmorClassS * damageBaseS);
                treeController.ChangeHealth(-damageBase);
            }
            weaponController.meleeTrigger.enabled = false;
            weaponController.weapons[weaponController.currentWeaponId].swingDone = true;
        }

    }

}

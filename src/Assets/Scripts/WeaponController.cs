/*
 * Owns the Weapon components of a player or a bot and routes input to the one at currentWeaponId.
 * SetFire(true) makes Update call the current weapon's Fire every frame, and SetFire(false)
 * releases a drawn bow or cast rod. Equipping by item type finds the weapon in the weapons array,
 * refreshes its spare-magazine count from the backpack, records the choice in the player data, and
 * switches the active weapon. Switching also resizes the shared melee trigger box and closes any
 * open inventory or box panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponController : MonoBehaviour {

    public GameController gameController;

    public GameObject inventoryPanel;
    public GameObject playingPanel;
    public GameObject BoxPanel;

    public Animator cameraAnimator;

    public bool isAttacking = false;
    public bool isBot;

    public Weapon[] weapons;
    public int defaultWeaponId;
    public Transform arm;
    public Transform armRotator;

    public int currentWeaponId;
    public ItemType currentWeaponType;

    public bool isFire = false;
    public GameObject fireFlare;

    public Collider meleeTrigger;

    /// <summary>
    /// Runs before any Weapon.Start, so each player weapon already knows this controller and its
    /// model starts hidden.
    /// </summary>
    void Awake()
    {
        if (!isBot)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i].wp = this;
                if (weapons[i].weaponObject != null)
                    weapons[i].weaponObject.SetActive(false);
            }
        }
    }
    // Use this for initialization
    void Start ()
    {
        if (!isBot)
        {
            fireFlare = GameObject.Find("GlobalFire");
            fireFlare.SetActive(false);
            // The weapon in slot 4 is the one that places the flare marker on hits.
            weapons[4].isFlare = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (isFire) Fire();
    }

    public void SetFire(bool on)
    {
        isFire = on;
        if (!on)
        {
            weapons[currentWeaponId].ReleaseBow();
        }
    }

    public void Fire()
    {
        weapons[currentWeaponId].Fire();
    }

    public void ArtTo(Vector3 _v)
    {
        arm.LookAt(_v);

        float x = arm.rotation.eulerAngles.x;
        float y = arm.rotation.eulerAngles.y;
        arm.rotation = Quaternion.Euler(new Vector3(x, y, 0));

    }
    public void SwitchMeleeTrigger(bool on)
    {
        meleeTrigger.enabled = on;
    }

    public void ChangeWeaponTo(ItemType type)
    {
        int i = 0;
        // If no weapon matches the type, i ends equal to the count and nothing changes.
        for (; i < weapons.Count(); i++)
        {
            if (weapons[i].itemType == type) break;
        }
        if (i < weapons.Count())
        {
            ItemStats stats = ItemsSetup.Instance.itemsDictionary[type];
            // Guns and bows refresh their spare magazines from the backpack and show the weapon
            // stats panel; other types hide that panel.
            if (weapons[i].weaponType.ToString() == "Gun" || weapons[i].weaponType.ToString() == "Bow")
            {
                SetBullet(stats.bullettype, i);
                GameController.Instance.playerData.WeaponStats.enabled = true;
            }
            else 
            {
                GameController.Instance.playerData.WeaponStats.enabled = false;
            }
            Settype(type);
            SetNumber(i);
            ChangeWeaponTo(i);
            currentWeaponType = type;
        }

    }

    public void UpdateBullet()
    {
        for (int i = 0; i < weapons.Count(); i++)
        {
            if (weapons[i].weaponType.ToString() == "Gun" || weapons[i].weaponType.ToString() == "Bow")
            {
                ItemStats stats = ItemsSetup.Instance.itemsDictionary[weapons[i].itemType];
                SetBullet(stats.bullettype, i);
            }
        }
    }

    /// <summary>
    /// Returns the index of the first weapon with this item type, or -1 if there is none.
    /// </summary>
    public int GetNumber(ItemType type)
    {
        for (int i = 0; i < weapons.Count(); i++)
        {
            if (weapons[i].itemType == type) return i;
        }
        return -1;
    }
    /// <summary>
    /// The spare magazine count mirrors the backpack count of the ammunition item, or 0 if it is
    /// absent. An empty magazine is then refilled at once through WeaponRechargeNow.
    /// </summary>
    public void SetBullet(ItemType type, int i)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
        {

            weapons[i].bulletsMag = InventoryBackpack.Instance.itemsDictionary[type].count;

        }
        else
        {
            weapons[i].bulletsMag = 0;
        }
        if (weapons[i].bulletsInMag == 0)
        {
            weapons[i].WeaponRechargeNow();
        }

    }
    public void SetNumber(int i)
    {
        GameController.Instance.playerData.numberofweapon = i;
    }

    public void Settype(ItemType type)
    {
        GameController.Instance.playerData.typeofitem = type;
    }


    /// <summary>
    /// The old weapon is deactivated before the new one is activated. If id equals currentWeaponId,
    /// the same weapon is switched off and then back on.
    /// </summary>
    public void ChangeWeaponTo(int id)
    {
        weapons[currentWeaponId].SetActive(false);
        weapons[id].SetActive(true);

        if(weapons[id].weaponType == WeaponType.Melee)
        {
            // The box is stretched to attackDistance along local z and centred at (attackDistance
            // - 1) / 2, so attackDistance 3 spans z from -0.5 to 2.5.
            BoxCollider meleeBox = meleeTrigger as BoxCollider;
            Vector3 value = new Vector3(meleeBox.size.x, meleeBox.size.y, (weapons[id].attackDistance));
            meleeBox.size = value;
            value.Set(0,0, ((weapons[id].attackDistance - 1) / 2));
            meleeBox.center = value;
        }

        currentWeaponId = id;

        if(!isBot)
            CloseInventory();


    }

    /// <summary>
    /// Each open panel is closed, the playing panel is shown and the game is unpaused.
    /// </summary>
    public void CloseInventory()
    {
        if(inventoryPanel.activeSelf)
        {
            playingPanel.SetActive(true);
            inventoryPanel.SetActive(false);
            gameController.SetPause(false);
        }
        if(BoxPanel.activeSelf)
        {
            playingPanel.SetActive(true);
            BoxPanel.SetActive(false);
            gameController.SetPause(false);
        }
    }

    public void ChangeWeaponToZERO()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(false);
        }

    }



    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Animal")
        {
            BotController botController = other.GetComponent<BotController>();
        }
        else if (other.tag == "Loot")
        {
            gameController.ProcessLoot(other, true);
        }
        // Hitting a tree mutes the slot 0 weapon's audio for 0.8 seconds, after which
        // returnFistSound restores it.
        if (other.tag == "Tree")
        {
            weapons[0].GetComponent<AudioSource>().volume = 0;
            StartCoroutine(returnFistSound());
        }
        
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Loot")
        {
            gameController.ProcessLoot(other, false);
        }

    }
    
    IEnumerator returnFistSound()
    {
        yield return new WaitForSeconds(0.8f);
        weapons[0].GetComponent<AudioSource>().volume = 1;
    }


}

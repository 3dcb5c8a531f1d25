/*
 * Tracks the durability of the player's current weapon. Each Breaking call lowers it, and once it
 * reaches zero a one-second countdown in Update swaps to fists, consumes the broken item and
 * resets its durability. Update also refreshes the on-screen durability percentage and fill bar
 * every frame. Instance looks up the scene object on first use and keeps it.
 */
using UnityEngine;


public class WeaponsStrenght : MonoBehaviour {

    public WeaponController WC;


    private static WeaponsStrenght _instance;

    public static WeaponsStrenght Instance
    {
        get
        {

            if (_instance == null)
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<WeaponsStrenght>();
                }
            }
            return _instance;
        }
    }

    public float strenght = 10;
    public float strenghtMax = 10;
    public void Start()
    {
        if (WC == null)
        {
            WC = GetComponentInParent<WeaponController>();

        }

    }

    /// <summary>
    /// Set when durability reaches zero. While it is set, Breaking ignores further hits until
    /// BreakWeapon clears it.
    /// </summary>
    private bool flag = false;

    public void Breaking(int damage)
    {
        if (!flag) //Prevent multiple call any detroying event
        {
            // Fists never lose durability.
            if (GameController.Instance.weaponController.currentWeaponType != ItemType.Fists)
            {
                GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability -= damage; //taking damage

                if (GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability <= 0) //destroying process
                {
                    flag = true;
                    t = 1;

                }
            }
        }

    }

    public ScreenItem screenItem;


    public void UpdateScreenImage()
    {
        if (GameController.Instance.weaponController.currentWeaponType != ItemType.Fists &&
            GameController.Instance.weaponController.currentWeaponType != ItemType.Bow &&
            GameController.Instance.weaponController.currentWeaponType != ItemType.FishingPole)
        {
            // With Durability 25 and DurabilityMax 100, the text shows 25% and the bar fills to
            // 0.25. Fists, bows and fishing poles show no text and a full bar.
            screenItem.PercentText.text = (100 * GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability / GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax).ToString() + "%";
            screenItem.FillArea.fillAmount = (1f * GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability / GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax);
        }
        else
        {
            screenItem.PercentText.text = "";
            screenItem.FillArea.fillAmount = 1;
        }
    }
    
    void BreakWeapon(ItemType it)
    {
        // Durability is restored before the swap, so the weapon is whole if it is equipped again.
        GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax;
        GameController.Instance.Equip(ItemType.Fists);
        GameController.Instance.ConsumeItem(it);
        flag = false;
    }

    private float t = 0;
    private ItemType itcurrent;
    public void Update()
    {
        UpdateScreenImage();

        if (flag)
        {
            t -= Time.deltaTime;
            // Breaking sets t to 1, so the break happens about one second after durability runs
            // out. The item type is read at that moment, so it is whatever is equipped then.
            if (t < 0)
            {
                BreakWeapon(GameController.Instance.weaponController.currentWeaponType);
            }
        }

    }

}

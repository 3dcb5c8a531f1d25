/*
 * Holds the player's survival stats (health, energy, fullness, oxygen, water, warmth) with their
 * maxima, the StatBars that show them, and the weapon and armor readouts. UpdateStats advances
 * each enabled stat by one fixed step of its per-second rate and turns any stat pushed below zero
 * into health damage. It then clamps every stat and refreshes the bars; the Change methods apply
 * one-off amounts the same way. All health changes pass through ChangeHealth. It scales by
 * resistance, flashes, notifies HurtCounter on a real drop, and through UpdateHealth calls
 * PlayerController.Death at zero.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class PlayerData : MonoBehaviour
{
    
    public int travelLevel;

    public float lastHealth;
    public UnderwaterCamera underwaterCamera;
    public Animator redEffectAnimator;
    public WeaponController wc;
    public int numberofweapon;
    public ItemType typeofitem;

    public int Score;


    public GameState gameState;

    public RecipeList recList;

    //regen and degen rates
    public bool useEnergy = true;
    public float energyRegenPerSecond = 2.0f;
    private float energyRegenStore;

    /// <summary>
    /// Per-tick energy change, cached on first read as energyRegenPerSecond times
    /// Time.fixedDeltaTime. A value of 0 means not yet computed, so later changes to the rate or
    /// the fixed step are not picked up. The other cached modifiers below work the same way.
    /// </summary>
    private float energyRegenModifier
    {
        get
        {
            if (energyRegenStore == 0)
            {
                energyRegenStore = energyRegenPerSecond * Time.fixedDeltaTime;
                
            }
            return energyRegenStore;
        }
    }

    public bool useFulness = true;
    public float fulnessRegenPerSecond = -0.2f;
    /// <summary>
    /// Hunger messages start once fullness falls below this fraction of fulnessMax; for example,
    /// 0.3 of 100 is 30.
    /// </summary>
    public float hungryModifier = 0.3f;
    public string hungryText = "I am hungry";
    public float hungryTime = 20.0f;
    private float fulnessRegenStore;

    private float fulnessRegenModifier
    {
        get
        {
            if (fulnessRegenStore == 0)
            {
                fulnessRegenStore = fulnessRegenPerSecond * Time.fixedDeltaTime;
            }
            return fulnessRegenStore;
        }
    }
    public float hungryTimer;

    public bool useOxygen = true;
    public float oxygenUnderRegenPerSecond = -3f;
    public float oxygenOverRegenPerSecond = 11f;
    private float oxygenUnderRegenStore;
    private float oxygenOverRegenStore;

    private float oxygenUnderRegenModifier
    {
        get
        {
            if (oxygenUnderRegenStore == 0)
            {
                oxygenUnderRegenStore = oxygenUnderRegenPerSecond * Time.fixedDeltaTime;
            }
            return oxygenUnderRegenStore;
        }
    }

    private float oxygenOverRegenModifier
    {
        get
        {
            if (oxygenOverRegenStore == 0)
            {
                oxygenOverRegenStore = oxygenOverRegenPerSecond * Time.fixedDeltaTime;
            }
            return oxygenOverRegenStore;
        }
    }

    public bool useWater = true;
    public float waterRegenPerSecond = -0.2f;
    private float waterRegenStore;
    public int InventorySize;
    public int InventoryMaxSize = 15;

    private float waterRegenModifier
    {
        get
        {
            if (waterRegenStore == 0)
            {
                waterRegenStore = waterRegenPerSecond * Time.fixedDeltaTime;
            }
            return waterRegenStore;
        }
    }


    public float warmmax;
    public bool useWarm = true;
    public float warmcurrent;
    public float WarmResistance = 3;
    public float warmModifier = 0.2f;

    public float _WarmRegenPerSecond;
    public float WarmRegenPerSecond
    {
        get
        {
            // Integer -30 is divided by a float product, so the result is a float. Example:
            // WarmResistance 3 gives -30 / 180 ≈ -0.167 per second, about -0.0033 per tick at a
            // 0.02 s fixed step.
            _WarmRegenPerSecond = (-30 / (WarmResistance * 60)); // -30c* per WarmResistance min.
            return _WarmRegenPerSecond; 
        }
        
    }
    private float WarmRegenStore;

    public string warmText = "I am ...";
    public float warmTime = 20.0f;
    public float warmTimer;
 
    /// <summary>
    /// Unlike the cached modifiers, this is recomputed on every read, so raising WarmResistance
    /// through ChangeMaxStats slows cooling at once.
    /// </summary>
    private float WarmRegenModifier
    {
        get
        {
            WarmRegenStore = (WarmRegenPerSecond  * Time.fixedDeltaTime);
         
            return WarmRegenStore;

        }
    }


    public float resistance;
    //max stat amounts
    public float healthMax;
    public float healthCurrent;

    public float energyMax;
    public float energyCurrent;

    public float fulnessMax;
    public float fulnessCurrent;

    public float oxygenMax;
    public float oxygenCurrent;

    public float waterMax;
    public float waterCurrent;
    
    public StatBar barHealth;
    public StatBar barEnergy;
    public StatBar barFulness;
    public StatBar barOxygen;
    public StatBar barWater;
    public StatBar barWarm;

    public Text WeaponStats;
    public Text ArmorStats;

    public GameObject goBarOxygen;
    public List<int> counterKilled;
    public List<int> counterGathered;

    PlayerController playerController;


    void Awake()
    {
        //set stat amounts to max at start
        healthCurrent = healthMax;
        lastHealth = healthCurrent;
        energyCurrent = energyMax;
        fulnessCurrent = fulnessMax;
        oxygenCurrent = oxygenMax;
        waterCurrent = waterMax;
        warmcurrent = warmmax;
        //set bars to maximum
        barHealth.SetMax((int)healthMax);
        barHealth.SetCurrent((int)healthCurrent);

        barEnergy.SetMax((int)energyMax);
        barEnergy.SetCurrent((int)energyCurrent);

        barFulness.SetMax((int)fulnessMax);
        barFulness.SetCurrent((int)fulnessCurrent);

        barOxygen.SetMax((int)oxygenMax);
        barOxygen.SetCurrent((int)oxygenCurrent);

       
        if (useWarm)
        {
            barWarm.SetMax((int)warmmax);
            // The warmth bar shows 100 minus warmth, so it fills as the player cools. With warmmax
            // 100, warmth 80 shows as 20 of 100.
            barWarm.SetCurrent(100 - (int)warmcurrent);
        }

        if (barWater != null)
        {
            barWater.SetMax((int)waterMax);
            barWater.SetCurrent((int)waterCurrent);
        }

        // UpdateHealth needs this to call Death; it is found anywhere in the scene, not on this
        // object.
        playerController = FindObjectOfType<PlayerController>();
    }

    /// <summary>
    /// Each call advances the enabled stats by one fixed step of their rates. Health is clamped
    /// first. The drift runs only while gameState equals its default value, and then every stat is
    /// clamped and its bar refreshed.
    /// </summary>
    public void UpdateStats()
    {
        UpdateHealth();
        if (gameState == default(GameState))
        {
            if (useEnergy)
            {//change energy levels
                energyCurrent += energyRegenModifier;
            }
            if (useFulness)
            {//change fulness levels
                fulnessCurrent += fulnessRegenModifier;

                // Fullness only drops below 0 when this tick pushes it past the 0 it was clamped
                // to. So at zero fullness, every call costs 0.04 health before resistance.
                if (fulnessCurrent < 0)
                {
                        ChangeHealth(-0.04f);
                }
            }

            if (useWarm)
            {
                    
                warmcurrent += WarmRegenModifier;
                if (warmcurrent < 0)
                {
                    
                    // Damage equals the overshoot below zero, about 0.0033 health per tick with
                    // the numbers above.
                    ChangeHealth(warmcurrent);

                }
                
            }
            if (useOxygen)
            {//change oxygen levels
                if (underwaterCamera.isUnder)
                {
                    // Example at a 0.02 s fixed step: underwater, -3 per second gives -0.06 per
                    // tick, and above water +11 gives +0.22. With oxygen at 0, each underwater
                    // tick deals 0.06 health damage before resistance.
                    oxygenCurrent += oxygenUnderRegenModifier;
                }
                else
                {
                    oxygenCurrent += oxygenOverRegenModifier;
                }

                if (oxygenCurrent < 0)
                {
                    ChangeHealth(oxygenCurrent);
                }
            }

            // Same scheme as oxygen: at zero water, each tick's deficit becomes health damage.
            if (useWater)
            {
                waterCurrent += waterRegenModifier;

                if (waterCurrent < 0)
                {
                    ChangeHealth(waterCurrent);
                }
            }
        }


        UpdateEnergy();
        UpdateFulness();
        UpdateOxygen();
        UpdateWater();

        if (useWarm)
        {
            UpdateWarm();
        }

        UpdateWeaponBullet();
        UpdateArmor();
    }

    public void UpdateHealth()
    {
        //keep health within acceptable range
        healthCurrent = Mathf.Clamp(healthCurrent, 0, healthMax);

        //update health bar
        barHealth.SetCurrent((int)healthCurrent);
        //kill if health is zero and Time.scale>0
        if (healthCurrent <= 0 && Time.timeScale > 0 && playerController.isActive)
        {
            // Death clears isActive, so this fires once until the player is made active again.
            playerController.Death();
        }
    }

    public void UpdateEnergy()
    {
        //keep energy within acceptable range
        energyCurrent = Mathf.Clamp(energyCurrent, 0, energyMax);
        //update energy bar
        barEnergy.SetCurrent((int)energyCurrent);
        
    }

    public void UpdateFulness()
    {
        //keep fulnessCurrent within acceptable range
        fulnessCurrent = Mathf.Clamp(fulnessCurrent, 0, fulnessMax);
        //tell player when it's getting hungry
        if (fulnessCurrent < (hungryModifier * fulnessMax))
        {
            // Counts down in fixed steps while hungry, starting from hungryTimer's serialized
            // value. After each message it is reset to hungryTime, so the message repeats every
            // hungryTime seconds' worth of calls.
            hungryTimer -= Time.fixedDeltaTime;

            if (hungryTimer <= 0)
            {
                GameController.Instance.lootJournal.AddText(hungryText, true);
                // The journal's resource image and its parent's Image are hidden, so the message
                // shows as text only.
                GameController.Instance.lootJournal.ImageRes.enabled = false;
                GameController.Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = false;
                hungryTimer = hungryTime;
            }
        }
        barFulness.SetCurrent((int)fulnessCurrent);
    }

    public void UpdateWarm()
    {
        //keep warmcurrent within acceptable range
        warmcurrent = Mathf.Clamp(warmcurrent, 0, warmmax);
       
        //tell player when it's getting cold
        if (warmcurrent < (warmModifier * warmmax))
        {
            // Same countdown as hunger, using warmTimer, warmTime and warmModifier times warmmax.
            warmTimer -= Time.fixedDeltaTime;

            if (warmTimer <= 0)
            {
                GameController.Instance.lootJournal.AddText(warmText, true);
                GameController.Instance.lootJournal.ImageRes.enabled = false;
                GameController.Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = false;
                warmTimer = warmTime;
            }
        }

        barWarm.SetCurrent(100 - (int)warmcurrent);
    }

    public void UpdateOxygen()
    {
        //keep oxygenCurrent within acceptable range
        oxygenCurrent = Mathf.Clamp(oxygenCurrent, 0, oxygenMax);
        //update oxygen bar
        barOxygen.SetCurrent((int)oxygenCurrent);
    }

    public void UpdateWater()
    {
        //keep waterCurrent within acceptable range
        waterCurrent = Mathf.Clamp(waterCurrent, 0, waterMax);
        //update water bar
        if (barWater != null)
        {
            barWater.SetCurrent((int)waterCurrent);
        }

    }

    public void ChangeHealth(float amount)
    {
        // The flashes depend on the sign of amount alone, and zero triggers neither. The change
        // itself is scaled by 1 - resistance, floored at 0. Example: resistance 0.25 turns -10
        // into -7.5, and resistance 1 or more blocks all change, healing included.
        if (amount < 0)
        {//if negative, then red flash
            redEffectAnimator.SetTrigger("AnimateRed");
            GameController.Instance.weaponController.cameraAnimator.SetTrigger("GetHit");
        }
        else if (amount > 0)
        {//if positive, then green flash
            redEffectAnimator.SetTrigger("AnimateGreen");
        }
        //change the amount
        healthCurrent += (amount * Mathf.Max(0.0f,(1-resistance)));

        //check bounds
        UpdateHealth();

        // HurtCounter must sit on this object. It is told only when health actually fell after
        // clamping, so healing or a hit at 0 health does not count.
        if (lastHealth > healthCurrent)
        {
            this.gameObject.GetComponent<HurtCounter>().PlayerGetDamage();
        }
        lastHealth = healthCurrent;

    }
    public void ChangeEnergy(float amount)
    {
        if (useEnergy)
        {
            energyCurrent += amount;

            //check bounds
            UpdateEnergy();

        }
    }

    public void UpdateWeaponBullet()
    {
        // numberofweapon picks the weapon shown. Example: 12 loaded with 2 magazines of 30 reads
        // "12 / 60".
        int inMag = wc.weapons[numberofweapon].bulletsInMag;
        int toFullMag = wc.weapons[numberofweapon].bulletsMag * wc.weapons[numberofweapon].bulletsMagSize ;

        WeaponStats.text = inMag.ToString() + " / " + toFullMag.ToString();
    }

    public void UpdateArmor()
    {
        // Example: resistance 0.375 shows "37%", since the percentage is floored.
        ArmorStats.text = (Mathf.FloorToInt(resistance*100)).ToString() + "%";
    }

    public void ChangeFulness(float amount)
    {
       

        if (useFulness)
        {
            // Damage is the whole negative amount, not just the part below zero. Example: fullness
            // 2 with amount -5 reaches -3, so health takes -5 before resistance, and then fullness
            // is clamped to 0. Warmth, oxygen and water below follow the same rule.
            fulnessCurrent += amount;

            //"kill" if fulness goes under 0
            if (fulnessCurrent < 0 && amount < 0)
            {
                //damage
                 ChangeHealth(amount);
            }
            //check bounds
            UpdateFulness();

        }
    }

    public void ChangeWarm(float amount)
    {
       

        if (useWarm)
        {
            warmcurrent += amount;

            //"kill" if warm goes under 0
            if (warmcurrent < 0 && amount < 0)
            {
                //damage
                 ChangeHealth(amount);
            }
            //check bounds
            UpdateWarm();

        }
    }

    public void ChangeOxygen(float amount)
    {
     

        if (useOxygen)
        {
            oxygenCurrent += amount;

            //"kill" if oxygen goes under 0
            if (oxygenCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            //check bounds
            UpdateOxygen();

        }
    }
    public void ChangeWater(float amount)
    {
   

        if (useWater)
        {
            waterCurrent += amount;

            //"kill" if water goes under 0
            if (waterCurrent < 0 && amount < 0)
            {
                //damage
                 ChangeHealth(amount);
            }
            //check bounds
            UpdateWater();

        }
    }

    public void ChangeStats(float health, float energy, float fulness, float oxygen, float water)
    {
        // Health is applied first, then the other stats; warmth is not part of this call.
        ChangeHealth(health);
        ChangeEnergy(energy);
        ChangeFulness(fulness);
        ChangeOxygen(oxygen);
        ChangeWater(water);
    }

    /// <summary>
    /// Only maxima, warmth resistance and inventory slots change; current values stay as they are.
    /// Only the health, energy and warmth bars are rescaled.
    /// </summary>
    public void ChangeMaxStats(float health, float energy, float warm,float warmCoaf, int AddSlot)
    {
        healthMax += health;
        energyMax += energy;
        warmmax += warm;
        WarmResistance += warmCoaf;
        InventoryMaxSize += AddSlot;
        barHealth.SetMax((int)healthMax);
        barEnergy.SetMax((int)energyMax);
        if (useWarm)
        {
            barWarm.SetMax((int)warmmax);
        }
    }
}

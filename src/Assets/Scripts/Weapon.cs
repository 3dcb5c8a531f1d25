/*
 * Drives one weapon held by a player or a bot. WeaponController activates it and calls Fire every
 * frame the fire input is held. The FireAction coroutine then branches on weaponType to shoot a
 * hitscan ray, start a melee swing, nock or loose an arrow, or cast and reel in a fishing line.
 * canFire is cleared while an action runs and restored afterwards, so repeated Fire calls in
 * between do nothing. Update runs the per-frame timers for the minigun spin, muzzle flame, melee
 * swing window, bow draw and fishing bite, and LateUpdate records the player's position so Update
 * can detect movement.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    public ItemType itemType;
    /// <summary>
    /// Seconds a cast line must stay still over water before the catch is rolled in Update.
    /// </summary>
    public float fishTime = 20;
    /// <summary>
    /// Probability compared against Random.value when fishTimer runs out; 0.2 gives a catch on
    /// about one expiry in five.
    /// </summary>
    public float fishingChance = 0.2f;
    public Fishing fishing;
    /// <summary>
    /// Set by the catch roll and cleared whenever the line is broken off. It is turned into a fish
    /// item when the rod is reeled in.
    /// </summary>
    public bool fishIsCaught;
    public float fishTimer;

    /// <summary>
    /// Seconds from nocking an arrow or casting the line until bowIsPulled becomes true.
    /// </summary>
    public float bowPullTime = 1;
    private float bowPullTimer = 0;
    /// <summary>
    /// True once the draw or cast has finished. The next FireAction then looses the arrow or reels
    /// in, instead of starting a new draw.
    /// </summary>
    public bool bowIsPulled;

    public string[] animationStrings = { "punch", "attack1", "attack2", "attackSpear" };
    private float swingTimer = 0;
    public float swingTime = 1;
    public bool swingDone = true;
    /// <summary>
    /// Cleared while an attack, draw or reload is in progress; Fire only starts FireAction while it
    /// is true.
    /// </summary>
    public bool canFire = true;
    /// <summary>
    /// Energy spent per melee swing. A swing only starts while current energy is strictly greater
    /// than this value.
    /// </summary>
    public int weight = 10;
    public float attackDistance = 100f;
    public bool isBot = false;
    public bool hasSound = false;
    public bool isActive = false;

    public string weaponName;
    public int baseDamage;//база в статистике
    public float Durability; // прочность 0 - разрушено 100% - нет урона урона
    public float DurabilityMax; //максимальная прочность
    public float damage; // = baseDamage * damageCoaf; урон типа из базового урона
    public float DamageCoaf; // временный буст // должен быть множан на ресурсы
    public float ResourcesCoafW; // усиление урона на деревья или на камни
    public float ResourcesCoafS; // усиление урона на деревья или на камни
    /// <summary>
    /// bulletsInMag is the number of rounds left in the loaded magazine. bulletsMag is the count of
    /// spare magazines, which WeaponController.SetBullet copies from the backpack's ammunition
    /// count. bulletsMagSize is the number of rounds per refill.
    /// </summary>
    public int bulletsInMag;
    public int bulletsMag;
    public int bulletsMagSize;
    public float shootDelay;
    public float rechargeDelay;
    public GameObject weaponObject = null;
    private AudioSource sound;
    public AudioClip soundFire;
    public AudioClip soundRecharge;
    public Object arrowPrefab = null;
    public Transform arrowPlace;
    public GameObject arrowObject;
    public Arrow arrow;

    public WeaponType weaponType;

    public float weaponGranade_force;
    public float weaponGranade_forceH; //for bot only
    public float weaponGranade_rotation;
    public GameObject bulletPrefab;

    public bool isFlare = false;
    public WeaponController wp;

    public PlayerController playerController;

    /// <summary>
    /// Counted in frames by Update, not in seconds.
    /// </summary>
    private int flareTime = 0;
    /// <summary>
    /// Each axis of the ray origin gets a random shift in the range -OFFSET to OFFSET.
    /// </summary>
    public float OFFSET = 0.01f;
    public bool recharging = false;

    public bool isMiniGun;
    public Transform MiniGun_gun;
    public float MiniGun_speed = 0.5f;
    /// <summary>
    /// Current spin speed of the minigun barrel, in degrees per frame.
    /// </summary>
    private float _minigunA;

    public bool fireBall;
    public GameObject fireP;
    private float _fireTimer;
    private float _fireTime = 0.1f;

    public Animator animator;
    public AnimationType animationType;
    public Rigidbody playerRbody;

    void Start()
    {
        // damage is fixed here from baseDamage and DamageCoaf; changing either one later does not
        // update it.
        damage = baseDamage * DamageCoaf;
        sound = GetComponent<AudioSource>();
        wp = GetComponentInParent<WeaponController>();

        if (!isBot)
        {
            if (wp != null)
                playerController = wp.GetComponent<PlayerController>();

            if (weaponType == WeaponType.Bow && arrowPrefab == null)
                arrowPrefab = Resources.Load("Prefabs/ArrowPrefab");
            // The rod needs the player's Rigidbody so Update can cancel fishing when the player
            // moves.
            if (weaponType == WeaponType.FishingRod && playerRbody == null)
                playerRbody = playerController.GetComponent<Rigidbody>();
        }
    }

	
    /// <summary>
    /// Shows or hides the weapon model. When switching on with an animator present, it fires the
    /// change-weapon trigger on both the weapon and camera animators, passing this weapon's pose
    /// index.
    /// </summary>
    public void SetActive(bool on)
    {
        if (on)
        {
            isActive = true;
            if(animator!=null)
            {
                animator.SetTrigger("ChangeWeapon");
                animator.SetFloat("Pose",(int)animationType);
                wp.cameraAnimator.SetTrigger("ChangeWeapon");
                wp.cameraAnimator.SetFloat("Pose", (int)animationType);

            }
        }
        else
            isActive = false;

        if (weaponObject != null)
            weaponObject.SetActive(on);


    }

    /// <summary>
    /// Fire is called every frame while fire is held, so canFire is what limits the attack rate.
    /// </summary>
    public void Fire()
    {
        if(isActive)
        if (canFire)
            StartCoroutine("FireAction");
    }

    /// <summary>
    /// Several independent if blocks follow. A player only reaches the block matching weaponType,
    /// while a bot always takes the bot block. Player guns and bows need bulletsInMag above zero,
    /// but the bot block never spends rounds.
    /// </summary>
    IEnumerator FireAction()
    {
        if(bulletsInMag > 0)
        if(weaponType == WeaponType.Gun && !isBot)
        {
            canFire = false;
                if (fireBall)
                {
                    _fireTimer = _fireTime;
                    fireP.transform.Rotate(0,0, Random.Range(0,180));
                    fireP.SetActive(true);
                }
            if (hasSound)
            {
                sound.clip = soundFire;
                sound.Play();
            }
            FireType();
            bulletsInMag--;
            yield return new WaitForSeconds(shootDelay);
            // The last round starts a reload instead of re-enabling fire, and WeaponRecharge
            // restores canFire itself.
            if (bulletsInMag == 0)
                StartCoroutine("WeaponRecharge");
            else
                canFire = true;
        }
        
        if (isBot)
        {
            canFire = false;
            if (hasSound)
            {
                sound.clip = soundFire;
                sound.Play();
            }
            FireType();
            yield return new WaitForSeconds(shootDelay);
            canFire = true;
            
        }else
        if (weaponType == WeaponType.Melee)
        {
            // Energy exactly equal to weight is not enough for a swing.
            if (playerController.playerData.energyCurrent > weight)
            {
                canFire = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                FireType();
                playerController.playerData.ChangeEnergy(-weight);
                yield return new WaitForSeconds(shootDelay);
                canFire = true;
            }
        }
        // The first press nocks a new arrow and starts the draw timer. Once Update has set
        // bowIsPulled, the next FireAction, normally from ReleaseBow, shoots it. canFire stays
        // false during the draw so that holding fire does not nock again.
        if (weaponType == WeaponType.Bow && bulletsInMag > 0)
        {
            if (bowIsPulled)
            {
                arrow.Shoot();
                bowIsPulled = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    wp.cameraAnimator.SetTrigger("Attack");
                    // animationType plus one selects the release pose, while the draw uses
                    // animationType itself.
                    wp.cameraAnimator.SetFloat("Pose", (int)animationType + 1);
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (int)animationType + 1);
                }
                bulletsInMag--;
                yield return new WaitForSeconds(shootDelay);
                if (bulletsInMag == 0)
                    StartCoroutine("WeaponRecharge");
                else
                    canFire = true;
            }
            else
            {
                // The arrow is parented to arrowPlace and zeroed locally so it follows the bow
                // while drawn.
                arrowObject = Instantiate(arrowPrefab, arrowPlace.position, arrowPlace.rotation) as GameObject;
                    
                arrowObject.transform.parent = this.arrowPlace;
                arrowObject.transform.localPosition = Vector3.zero;
                arrowObject.transform.localRotation = Quaternion.identity;
                arrow = arrowObject.GetComponentInChildren<Arrow>();

                canFire = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    wp.cameraAnimator.SetTrigger("Attack");
                    wp.cameraAnimator.SetFloat("Pose", ((int)animationType));
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", ((int)animationType));
                }
                bowPullTimer = bowPullTime;
            }
        }


        // Follows the same two-step pattern as the bow. The first press casts, enabling the tip
        // collider and starting the timer. The next FireAction reels in, grants a fish if the bite
        // roll succeeded, and re-enables firing.
        if (weaponType == WeaponType.FishingRod)
        {
            if (bowIsPulled)
            {

                if (fishIsCaught)
                {
                    GameController.Instance.LootTheItem(ItemType.Fish);
                    fishIsCaught = false;
                }
                
                bowIsPulled = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    wp.cameraAnimator.SetTrigger("Attack");
                    wp.cameraAnimator.SetFloat("Pose", ((int)animationType + 1));
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", ((int)animationType + 1));
                }
                canFire = true;
                fishing.tipCollider.enabled = false;
            }
            else
            {
                canFire = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    wp.cameraAnimator.SetTrigger("Attack");
                    wp.cameraAnimator.SetFloat("Pose", (int)animationType);
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (int)animationType);
                }
                bowPullTimer = bowPullTime;
                fishing.tipCollider.enabled = true;
            }
        }
    }
    /// <summary>
    /// Runs FireAction only after the draw or cast has completed. Update also calls it to end
    /// fishing.
    /// </summary>
    public void ReleaseBow()
    {
        if(bowIsPulled)
            StartCoroutine("FireAction");
    }

    /// <summary>
    /// Refills the loaded magazine without spending a spare one, as long as at least one spare is
    /// counted.
    /// </summary>
    public void WeaponFix()
    {
        if (bulletsMag > 0)
            bulletsInMag = bulletsMagSize;
    }

    /// <summary>
    /// Instant reload used by WeaponController.SetBullet. It spends one spare magazine but takes no
    /// item from the backpack and plays no animation.
    /// </summary>
    public void WeaponRechargeNow()
    {
        if(bulletsMag>0)
        {
            bulletsMag--;
            canFire = true;
            bulletsInMag = bulletsMagSize;
        }
    }

    /// <summary>
    /// Animated reload. The weapon dips and then rises in two loops of about five steps each, with
    /// i going from 0 to rechargeDelay/2 in steps of rechargeDelay/10. Each step waits
    /// rechargeDelay/20, so the whole motion takes about rechargeDelay/2 seconds. For example, with
    /// rechargeDelay 2 each step moves 0.05 units and waits 0.1 s.
    /// </summary>
    IEnumerator WeaponRecharge()
    {
        canFire = false;
        recharging = true;

        if (hasSound)
        {
            sound.clip = soundRecharge;
            sound.Play();
        }

        Vector3 pos = transform.localPosition;
        for (float i = 0; i < rechargeDelay/2; i += rechargeDelay / 10)
        {
            transform.localPosition += new Vector3(0f, -0.05f* rechargeDelay/2, 0f);
            yield return new WaitForSeconds(rechargeDelay / 20);
        }
        for (float i = 0; i < rechargeDelay/2; i += rechargeDelay / 10)
        {
            transform.localPosition += new Vector3(0f, 0.05f* rechargeDelay/2, 0f);
            yield return new WaitForSeconds(rechargeDelay / 20);
        }

        // Restoring the saved position cancels any drift left by the step loops.
        transform.localPosition = pos;
        // With no spare magazine, canFire stays false until WeaponRechargeNow finds one.
        if (bulletsMag > 0)
        {
            // Each reload removes one ammunition item of the type ItemsSetup lists for this
            // weapon.
            InventoryBackpack.Instance.RemoveItem(ItemsSetup.Instance.itemsDictionary[itemType].bullettype);
            bulletsMag--;
            canFire = true;
            bulletsInMag = bulletsMagSize;
            recharging = false;
        }
    }

    /// <summary>
    /// Sets fishTimer to fishTime after a two-second wait.
    /// </summary>
    IEnumerator Fishing()
    {
        yield return new WaitForSeconds(2);
        fishTimer = fishTime;
    }

    void Update()
    {
        // Timers only run while the game is not paused and this weapon is active; the flare
        // countdown below runs regardless.
        if (Time.timeScale > 0 && isActive)
        {
            if (isMiniGun)
            {
                // FireType adds 1.75 per shot. Here the speed decays by 1.5% per frame and is
                // capped at MiniGun_speed, so the barrel spins up under sustained fire and winds
                // down afterwards.
                _minigunA *= 0.985f;
                if (_minigunA > MiniGun_speed)
                    _minigunA = MiniGun_speed;
                MiniGun_gun.Rotate(0, _minigunA, 0);


            }
            if (fireBall)
            {
                if (_fireTimer > 0)
                {
                    _fireTimer -= Time.deltaTime;
                    if (_fireTimer <= 0)
                        fireP.SetActive(false);
                }
            }
            if (weaponType == WeaponType.Melee)
            {
                // While swingTimer runs, wp.isAttacking is raised unless the hit has already
                // landed. When the timer expires, the flag is lowered and the melee trigger that
                // FireType opened is switched off.
                if (swingTimer > 0)
                {
                    swingTimer -= Time.deltaTime;
                    if (!wp.isAttacking && !swingDone)
                    {
                        wp.isAttacking = true;
                    }
                }
                else
                {
                    if (wp.isAttacking)
                    {
                        wp.isAttacking = false;
                        swingDone = true;
                        wp.meleeTrigger.enabled = false;
                    }
                }
            }
            if(weaponType == WeaponType.Bow)
            {
                
                // Counts down the draw started in FireAction; at zero the bow is ready to loose.
                if(bowPullTimer>0)
                {
                    bowPullTimer -= Time.deltaTime;
                    if (bowPullTimer <= 0)
                    {
                        bowIsPulled = true;
                        
                    }
                }

            }
            if (weaponType == WeaponType.FishingRod)
            {
                if (bowPullTimer > 0)
                {
                    bowPullTimer -= Time.deltaTime;
                    if (bowPullTimer <= 0)
                    {
                        bowIsPulled = true;

                    }
                }
                // While the line is out and no bite timer runs, a ray is cast 5 units down from a
                // point 3 units ahead of and above the player. A hit on the Water layer starts the
                // fishTime countdown, and a hit on anything else reels in at once. If nothing is
                // hit, the check is repeated next frame.
                Transform t = GameController.Instance.playerController.gameObject.transform;
                if(bowIsPulled && fishTimer <= 0)
                {
                    
                    Debug.DrawRay(t.position + t.forward * 3, Vector3.down);

                    RaycastHit hit;
                    if (Physics.Raycast(t.position + t.forward * 3 + t.up * 3, Vector3.down, out hit, 5))
                    {
                        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Water"))
                        {
                            fishTimer = fishTime;
                        }
                        else
                        {
                            fishIsCaught = false;
                            fishTimer = 0;
                            ReleaseBow();
                        }
                    }
                }

                // oldpos comes from the previous frame's LateUpdate. Moving more than about 0.316
                // units in one frame (squared distance 0.1) reels in and discards any catch.
                if((oldpos - t.position).sqrMagnitude > 0.1f)
                {
                    fishIsCaught = false;
                    fishTimer = 0;
                    ReleaseBow();

                }


                // While waiting for a bite, a Rigidbody speed above about 0.316 units per second
                // breaks the line. When fishTimer runs out, the catch is rolled once against
                // fishingChance and the line is reeled in either way, so only that roll decides
                // whether a fish is granted.
                if (bowIsPulled && fishTimer > 0)
                {
                    Debug.Log(playerRbody.velocity);
                    if (playerRbody.velocity.sqrMagnitude > 0.1f)
                    {
                        fishIsCaught = false;
                        ReleaseBow();
                    }

                    fishTimer -= Time.deltaTime;
                    if (fishTimer <= 0)
                    {
                        if (!fishIsCaught)
                        {
                            if (Random.value < fishingChance)
                            {
                                fishIsCaught = true;                                
                            }
                        }

                        ReleaseBow();
                    }

                }

            }
        }
        // After 10 frames without a new hit, the shared flare object is hidden.
        if(isFlare)
        {
            if(flareTime > 0)
            {
                flareTime--;
            }else
                if(wp.fireFlare.activeSelf)
                    wp.fireFlare.SetActive(false);
        }
    }

    private Vector3 oldpos;
    /// <summary>
    /// This runs after every Update in the frame, so Update compares the current position against
    /// last frame's position.
    /// </summary>
    void LateUpdate()
    {
        oldpos = GameController.Instance.playerController.gameObject.transform.position;


    }

    /// <summary>
    /// Performs the immediate effect of one attack; FireAction calls it after starting the sound.
    /// </summary>
    void FireType()
    {

        if (weaponType == WeaponType.Gun)
        {
            if (isMiniGun)
            {
                _minigunA += 1.75f;
            }
            // The ray starts a quarter unit ahead, shifted by the random offset, but always points
            // along transform.forward. The spread therefore shifts the line rather than angling
            // it.
            float offsetX = UnityEngine.Random.Range(-1f, 1f);
            float offsetY = UnityEngine.Random.Range(-1f, 1f);
            float offsetZ = UnityEngine.Random.Range(-1f, 1f);
            offsetX *= OFFSET;
            offsetY *= OFFSET;
            offsetZ *= OFFSET;
            Vector3 offset = new Vector3(offsetX,offsetY, offsetZ);
            Ray ray = new Ray(transform.position + transform.forward*0.25f  + offset, transform.forward);


            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, attackDistance))
            {
                Debug.DrawLine(ray.origin, hit.point, new Color(1, 0, 0), 0.1f);

                // Bots only damage Player-tagged targets and players only damage Animal-tagged
                // ones. Each hit deals a random amount between 80% and 100% of damage, so damage
                // 50 gives 40 to 50.
                if (isBot)
                {
                    if (hit.collider.tag == "Player")
                    {
                        Transform target = hit.transform;
                        PlayerController playerController = target.GetComponent<PlayerController>();
                        playerController.GetHit(Random.Range(damage * 0.8f, damage));
                    }else if(isFlare)
                    {
                        // Moves the shared flare marker to the hit point and keeps it visible for
                        // 10 more frames.
                        flareTime = 10;
                        if (!wp.fireFlare.activeSelf)
                            wp.fireFlare.SetActive(true);
                        wp.fireFlare.transform.position = hit.point;
                    }
                }
                else if (hit.collider.tag == "Animal")
                {
                    Transform target = hit.transform;
                    BotController botController = target.GetComponent<BotController>();
                    botController.GetHit(Random.Range(damage * 0.8f, damage));
                }else if (isFlare)
                {
                    flareTime = 10;
                    if (!wp.fireFlare.activeSelf)
                        wp.fireFlare.SetActive(true);
                    wp.fireFlare.transform.position = hit.point;
                }

            }
        }else if (weaponType == WeaponType.Melee)
            {
                if (animator != null)
                {
                    wp.cameraAnimator.SetTrigger("Attack");
                    wp.cameraAnimator.SetFloat("Pose", (int)animationType);
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (int)animationType);
                }
                // Opens the melee hit window; Update or WeaponTrigger closes it again.
                wp.meleeTrigger.enabled = true;
                swingTimer = swingTime;
                swingDone = false;
            }
            else if (weaponType == WeaponType.Grenade)
            {

            }
    }

}

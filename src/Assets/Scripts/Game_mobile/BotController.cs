/*
 * Runs one bot while the game is in play: it wanders by randomly switching between walk, run and
 * idle, chases and attacks the player within set ranges, and removes itself when it is too far
 * away, outside its border or below the water. ChangeState keeps the turn rate and the bot's
 * animation system in step with State. GetHit lowers health and can widen the follow range for 20
 * seconds through Follow. When health reaches zero, Update calls Death once, and later frames run
 * DelayedDestroy until the object is destroyed. Before each Destroy the bot removes itself from
 * BotSpawnPoint.allBots, which lowers the spawner's scene-wide count.
 */
using System.Collections;
using UnityEngine;

public class BotController : MonoBehaviour
{
	[Header("Тип бота")]
	public BotType Type;

	/// <summary>
	/// Paired with BonusItemCounts by index, and a missing count means 1: items {A, B} with counts
	/// {3} loot A×3 and B×1.
	/// </summary>
	public ItemType[] BonusItems = new ItemType[] { ItemType.FriedMeat };

	public int[] BonusItemCounts = new int[1] { 1 };

	public GameObject BonusGameObject;

	[Header("Тип анимации")]
	public bool WithAnimation;

	/// <summary>
	/// True selects a legacy Animation on AnimationObject and false selects an Animator; Awake
	/// reads one of them either way, so AnimationObject must be set.
	/// </summary>
	public bool IsAnimation;

	public GameObject AnimationObject;

	public GameObject particleWhileAttack;

	public BotState State = BotState.Walk;

	public BotAggressiveness BehaviourType = BotAggressiveness.Aggressive;

	[Header("Настройка бота")]
	public int Scores = 50;

	public int HealthMax = 10;

	public float HealthCurrent;

	/// <summary>
	/// The spawner sets this to the water surface y. Fish are clamped to it, and other bots are
	/// destroyed once more than 2.5 below it.
	/// </summary>
	public float WaterHeight;

	/// <summary>
	/// Distance to the player is measured from this object, not from the bot's own transform.
	/// </summary>
	public GameObject AttackingPlace;

	public float MoveSpeed = 1f;

	public float FarDistance = 180f;

	/// <summary>
	/// Follow can raise this for 20 seconds after a long-range hit.
	/// </summary>
	public float DistanceToFollow = 60f;

	public float DistanceToAttack = 2.2f;

	public float CurrentDistance;

	/// <summary>
	/// Percentage that scales the ranged hit roll in Update; melee hits always land.
	/// </summary>
	public float ChanceToAttack = 100f;

	public int Damage = 2;

	public float AttackTime = 1.5f;

	public bool AddForceWhenBotDie;

	public GameObject NightVision;

	[Header("Звуки Атаки/Урона/Смерти")]
	public AudioClip SoundAttack;

	public AudioClip SoundGetHit;

	public AudioClip SoundDeath;

	private bool isAlive = true;

	private float deadTimer = 3f;

	private bool canAttack = true;

	/// <summary>
	/// Turns on ranged attacks: a line-of-sight raycast, a distance-based hit roll, and turning
	/// away once the player has been out of sight too long.
	/// </summary>
	public bool canShoot = false;

	private bool hasSound;

	/// <summary>
	/// Base speed, multiplied by 2.5 when walking and 4.5 when running. OnEnable sets it to half of
	/// MoveSpeed, and chasing raises it to the full MoveSpeed.
	/// </summary>
	private float runSpeed;

	/// <summary>
	/// Yaw in degrees per second while walking or running. ChangeState randomises it, and it is
	/// zeroed while the bot turns away from something.
	/// </summary>
	private float turnSpeed;

	private float attackTimer;

	/// <summary>
	/// While this is positive, random state changes, chasing and the water check are all suspended.
	/// </summary>
	private float turnAwayTimer;

	private float stateTimer;

	/// <summary>
	/// Zero means inactive. OnTriggerExit starts it at one frame's delta, and Update then grows it
	/// until the bot is destroyed after 3 seconds.
	/// </summary>
	private float borderTimer;

	/// <summary>
	/// CanAttack sets this to 8 seconds when the player is in sight, and Update counts it down.
	/// Once it is negative, a shooter turns away instead of attacking.
	/// </summary>
	private float lastSeenPlayer;

	private BotHealthBar botHealthBar;

	private Transform pltr;

	/// <summary>
	/// Last yaw reference rotation, reused to flatten rotation to the y axis and to turn 180°.
	/// </summary>
	private Quaternion tq;

	private AudioSource sound;

	private Animator animator;

	private Animation animation;

	private Rigidbody rb;

	private Vector3 v0;

	private float barTimer;

	private Quaternion rotationOnDeath;

	

	private void Awake()
	{
		HealthCurrent = HealthMax;
		pltr = GameController.Instance.pltr;
		tq = transform.rotation;
		sound = GetComponent<AudioSource>();
		if (sound != null && SoundAttack != null && SoundDeath != null && SoundGetHit != null)
		{
			hasSound = true;
		}
		if (IsAnimation)
		{
			animation = AnimationObject.GetComponent<Animation>();
		}
		else
		{
			animator = AnimationObject.GetComponent<Animator>();
		}
		rb = GetComponent<Rigidbody>();
		v0 = transform.position;
	}

	/// <summary>
	/// Reads the player transform again at Start, which runs after every Awake has finished.
	/// </summary>
	private void Start()
	{
		pltr = GameController.Instance.pltr;
	}

	/// <summary>
	/// Every activation restarts in Walk at half speed, so wandering is slower than chasing.
	/// </summary>
	private void OnEnable()
	{
		State = BotState.Walk;
		if (WithAnimation)
		{
			if (IsAnimation)
			{
				animation.CrossFade("walk");
			}
			else
			{
				animator.SetInteger("State", (int)State);
			}
		}
		ChangeState(BotState.Walk);
		runSpeed = MoveSpeed / 2f;
	}

	/// <summary>
	/// Maps a state to animation: legacy clip names, or the Animator "State" integer with "Speed"
	/// 0, 0.5 or 1. Walk and Run also pick a random turn rate of ±45 or ±65 degrees per second.
	/// Without animation, only the turn rate changes.
	/// </summary>
	private void ChangeState(BotState a)
	{
		State = a;
		if (WithAnimation)
		{
			if (State == BotState.Idle)
			{
				if (IsAnimation)
				{
					animation.CrossFade("idle");
					return;
				}
				animator.SetInteger("State", (int)State);
				animator.SetFloat("Speed", 0f);
			}
			else if (State == BotState.Walk)
			{
				if (IsAnimation)
				{
					animation.CrossFade("walk");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0.5f);
				}
				turnSpeed = Random.Range(-45f, 45f);
			}
			else if (State == BotState.Run)
			{
				if (IsAnimation)
				{
					animation.CrossFade("run");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 1f);
				}
				turnSpeed = Random.Range(-65f, 65f);
			}
			else if (State == BotState.Attack)
			{
				if (IsAnimation)
				{
					// Play restarts the attack clip at once rather than blending into it.
					animation.Play("attack");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			}
			else if (State == BotState.Death)
			{
				if (IsAnimation)
				{
					animation.CrossFade("death");
				}
				else
				{
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			}
		}
		else if (State == BotState.Walk)
		{
			turnSpeed = Random.Range(-45f, 45f);
		}
		else if (State == BotState.Run)
		{
			turnSpeed = Random.Range(-65f, 65f);
		}
	}

	private void Update()
	{
		if (GameController.Instance.playerData.gameState != GameState.Play)
		{
			return;
		}
		if (isAlive)
		{
			// A time above 0.5 counts as day and hides NightVision; otherwise NightVision is
			// shown.
			if (DayNightSurvival.Instance.time > 0.5)
			{
				if (NightVision && NightVision.activeSelf)
				{
					NightVision.SetActive(false);
					Damage /= 1;
				}
			}
			else if (NightVision && !NightVision.activeSelf)
			{
				Damage *= 1;
				NightVision.SetActive(true);
			}
			if (HealthCurrent > 0f)
			{
				// Grows only once OnTriggerExit has made it positive.
				borderTimer = borderTimer > 0f ? borderTimer + Time.deltaTime : 0f;
				if (borderTimer > 3f)
				{
					if (BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(gameObject))
					{
						BotSpawnPoint.allBots.Remove(gameObject);
					}
					// Destroy takes effect at the end of the frame, so the rest of this Update
					// still runs.
					Destroy(gameObject);
				}
				CurrentDistance = Vector3.Distance(GameController.Instance.pltr.position, AttackingPlace.transform.position);
				if (CurrentDistance > FarDistance)
				{
					if (BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(gameObject))
					{
						BotSpawnPoint.allBots.Remove(gameObject);
					}
					Destroy(gameObject);
				}
				// Once damaged, Calm bots become Aggressive and Weak bots become Flee.
				if (HealthCurrent < HealthMax)
				{
					if (BehaviourType == BotAggressiveness.Calm)
					{
						BehaviourType = BotAggressiveness.Aggressive;
					}
					else if (BehaviourType == BotAggressiveness.Weak)
					{
						BehaviourType = BotAggressiveness.Flee;
					}
				}
				if (State == BotState.Run)
				{
					transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f));
					// With MoveSpeed 1 while wandering (runSpeed 0.5), walking covers 1.25 units
					// per second and running covers 2.25.
					transform.position += transform.forward * runSpeed * 4.5f * Time.deltaTime;
				}
				else if (State == BotState.Walk)
				{
					transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f));
					transform.position += transform.forward * runSpeed * 2.5f * Time.deltaTime;
				}
				else if (State == BotState.Idle)
				{
					transform.rotation = Quaternion.Euler(new Vector3(0f, transform.rotation.eulerAngles.y, 0f));
				}
				// Counts down and settles on exactly 0 one frame after going non-positive (for
				// example 0.01 − 0.016 gives −0.006, then 0), which the equality test relies on.
				turnAwayTimer = turnAwayTimer > 0f ? turnAwayTimer - Time.deltaTime : 0f;
				if (turnAwayTimer == 0f)
				{
					// Every 2 seconds a roll from 0 to 9 decides the next state: 1 gives Walk
					// (Idle for animals), 2 gives Run, 3 gives Walk, and the other seven rolls
					// keep the current state.
					stateTimer += Time.deltaTime;
					if (stateTimer > 2f)
					{
						stateTimer = 0f;
						switch (Random.Range(0, 10))
						{
						case 1:
							if (Type != BotType.Animal)
							{
								ChangeState(BotState.Walk);
							}
							else
							{
								ChangeState(BotState.Idle);
							}
							break;
						case 2:
							ChangeState(BotState.Run);
							break;
						case 3:
							ChangeState(BotState.Walk);
							break;
						}
					}
					lastSeenPlayer -= Time.deltaTime;
					if (CurrentDistance < DistanceToFollow)
					{
						if (BehaviourType == BotAggressiveness.Aggressive)
						{
							runSpeed = MoveSpeed;
							if (gameObject.GetComponent<BearSounds>())
							{
								// Called on every chasing frame.
								gameObject.GetComponent<BearSounds>().SayHello();
							}
							if (Type == BotType.Fish)
							{
								// A fish aims at the player when more than 5 units away in x plus
								// z, and pushes up or down with a small force when the height
								// difference is over 1. Otherwise it faces the player only when
								// outside twice the attack range.
								if (Mathf.Abs(transform.position.x - pltr.position.x) + Mathf.Abs(transform.position.z - pltr.position.z) > 5f)
								{
									transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);
									turnSpeed = 0f;
								}
								if (Mathf.Abs(transform.position.y - pltr.position.y) > 1f)
								{
									if (transform.position.y > pltr.position.y)
									{
										rb.AddForce(new Vector3(0f, -5f * Time.deltaTime, 0f));
									}
									else
									{
										rb.AddForce(new Vector3(0f, 5f * Time.deltaTime, 0f));
									}
								}
								else if (CurrentDistance > DistanceToAttack * 2f)
								{
									transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);
								}
							}
							else
							{
								transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);
							}
							tq = transform.rotation;
							// Keeps only the yaw, so the bot never tilts toward a player above or
							// below it.
							transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y, 0f));
							// Attack cooldown, which settles on exactly 0 the same way as
							// turnAwayTimer.
							attackTimer = attackTimer > 0f ? attackTimer - Time.deltaTime : 0f;
							if (attackTimer == 0f)
							{
								if (canShoot)
								{
									// A shooter that has not seen the player for 8 seconds turns
									// around for 2 seconds instead of attacking.
									if (lastSeenPlayer < 0f)
									{
										turnAwayTimer = 2f;
										turnSpeed = 0f;
										tq = transform.rotation;
										transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y + 180f, 0f));
									}
									else
									{
										canAttack = true;
									}
								}
								else
								{
									canAttack = true;
								}
							}
							else
							{
								canAttack = false;
							}
							if (canAttack)
							{
								if (CanAttack())
								{
									PlaySound(SoundAttack);
									ChangeState(BotState.Attack);
									canAttack = false;
									attackTimer = AttackTime;
									if (canShoot)
									{
										transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y, 0f));
										transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);
										tq = transform.rotation;
										transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y, 0f));
										StartCoroutine(ParticleShoot());
										// Hit chance is ChanceToAttack × (0.8 × distance /
										// DistanceToAttack + 0.2). With ChanceToAttack 100,
										// DistanceToAttack 10 and distance 5, that is 40 + 20 =
										// 60, so rolls 0–59 of 0–99 hit.
										if (Random.Range(0, 100) < ChanceToAttack * 0.8f * (CurrentDistance / DistanceToAttack) + ChanceToAttack * 0.2f)
										{
											GameController.Instance.playerData.ChangeHealth(-Damage);
										}
									}
									else
									{
										GameController.Instance.playerData.ChangeHealth(-Damage);
									}
								}
								else if (State == BotState.Attack || State == BotState.Idle)
								{
									ChangeState(BotState.Walk);
								}
							}
							// Inside half the attack range, melee bots stop and shooters slow to
							// half speed.
							if (CurrentDistance < DistanceToAttack * 0.5f)
							{
								if (canShoot)
								{
									runSpeed = MoveSpeed * 0.5f;
								}
								else
								{
									runSpeed = 0f;
								}
							}
							else
							{
								runSpeed = MoveSpeed;
							}
						}
						else if (CurrentDistance < DistanceToFollow && BehaviourType == BotAggressiveness.Calm)
						{
							transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y, 0f));
							transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up);
							tq = transform.rotation;
							transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y + 180f, 0f));
							runSpeed = MoveSpeed;
						}
						else
						{
							runSpeed = MoveSpeed;
						}
					}
					// A fish is held at or below the surface; any other bot more than 2.5 below it
					// is destroyed.
					switch (Type)
					{
					case BotType.Fish:
						if (transform.position.y > WaterHeight)
						{
							transform.position = new Vector3(transform.position.x, WaterHeight, transform.position.z);
						}
						break;
					default:
						if (transform.position.y < WaterHeight - 2.5f)
						{
							if (BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(gameObject))
							{
								BotSpawnPoint.allBots.Remove(gameObject);
							}
							Destroy(gameObject);
						}
						break;
					}
				}
			}
			else
			{
				// Death sets isAlive to false, so it runs only once, and later frames go to
				// DelayedDestroy.
				rotationOnDeath = tq;
				Death();
			}
		}
		else
		{
			DelayedDestroy();
		}
	}

	protected virtual bool CanAttack()
	{
		if (canShoot)
		{
			// The ray starts 0.6 above the bot and stops at the player's distance. Any hit on the
			// layer mask blocks the shot; a clear line refreshes lastSeenPlayer.
			Vector3 vector = GameController.Instance.pltr.position - transform.position;
			Ray ray = new Ray(transform.position + Vector3.up * 0.6f, vector);
			Debug.DrawRay(ray.origin, ray.direction, Color.white, ray.direction.magnitude);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, vector.magnitude, 65536))
			{
				return false;
			}
			lastSeenPlayer = 8f;
			return true;
		}
		return CurrentDistance < DistanceToAttack;
	}

	/// <summary>
	/// Shows the shot particle object for 0.2 seconds.
	/// </summary>
	private IEnumerator ParticleShoot()
	{
		particleWhileAttack.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		particleWhileAttack.SetActive(false);
	}

	/// <summary>
	/// Does nothing without all three clips and an AudioSource. Attack plays at 0.6 volume and
	/// other clips at full volume. The clip is reassigned only when the name differs, and Play
	/// restarts it.
	/// </summary>
	public void PlaySound(AudioClip clip)
	{
		if (hasSound)
		{
			if (clip == SoundAttack)
			{
				sound.volume = 0.6f;
			}
			else
			{
				sound.volume = 1f;
			}
			if (sound.clip == null || sound.clip.name != clip.name)
			{
				sound.clip = clip;
			}
			sound.Play();
		}
	}

	/// <summary>
	/// Credits the kill (counter, score, XP and an event named "Death"), loots the bonus items,
	/// spawns BonusGameObject, and turns on gravity so the body falls. AddForceWhenBotDie also
	/// frees all constraints and throws the body with a force and a torque.
	/// </summary>
	private void Death()
	{
		GameController.Instance.healthBarForResources.SetValue(-1f);
		isAlive = false;
		GameController.Instance.AddBotCounter();
		GameController.Instance.scores += Scores;
		GameController.Instance.PlayerXPAdd(Scores);
		LANRIDORFlurry.Instance.pSetEventKeyVal("Death", gameObject.name);
		for (int i = 0; i < BonusItems.Length; i++)
		{
			GameController.Instance.LootTheItem(BonusItems[i], (i < BonusItemCounts.Length) ? BonusItemCounts[i] : 1);
		}
		if (BonusGameObject != null)
		{
			Instantiate(BonusGameObject, transform.position, Quaternion.identity);
		}
		GetComponent<Rigidbody>().useGravity = true;
		// State is set directly, bypassing ChangeState, and the animation is handled below.
		State = BotState.Death;
		if (hasSound)
		{
			PlaySound(SoundDeath);
		}
		if (AddForceWhenBotDie)
		{
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			GetComponent<Rigidbody>().AddForce(0f, 100f, 0f);
			GetComponent<Rigidbody>().AddTorque(200f, 100f, 375f);
		}
		if (WithAnimation)
		{
			if (IsAnimation)
			{
				animation.CrossFade("death");
			}
			else
			{
				animator.SetInteger("State", (int)State);
			}
		}
	}

	/// <summary>
	/// Health is clamped at 0, and the shared resource bar shows the fraction: HealthMax 10 hit for
	/// 4 shows 0.6. A hit from beyond the follow range starts Follow, so the bot chases the
	/// shooter.
	/// </summary>
	public void GetHit(float dmg)
	{
		HealthCurrent -= dmg;
		if (HealthCurrent < 0f)
		{
			HealthCurrent = 0f;
		}
		GameController.Instance.healthBarForResources.SetValue(HealthCurrent / HealthMax);
		PlaySound(SoundGetHit);
		if (CurrentDistance > DistanceToFollow)
		{
			StartCoroutine(Follow());
		}
	}

	/// <summary>
	/// Sets the follow range to twice the current distance for 20 seconds, then restores the
	/// smaller value. If DistanceToFollow is 60 and the hit comes from 90, the range is 180 and
	/// then back to 60. Min ensures that a later, longer call cannot leave the range raised.
	/// </summary>
	private IEnumerator Follow()
	{
		float tmp = DistanceToFollow;
		DistanceToFollow = CurrentDistance * 2f;
		yield return new WaitForSeconds(20f);
		DistanceToFollow = Mathf.Min(tmp, DistanceToFollow);
	}

	private void DelayedDestroy()
	{
		// Keeps the rigidbody asleep every frame, then destroys the bot once deadTimer (3 seconds)
		// runs out.
		rb.Sleep();
		tq = rotationOnDeath;
		deadTimer -= Time.deltaTime;
		if (deadTimer < 0f)
		{
			if (BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(gameObject))
			{
				BotSpawnPoint.allBots.Remove(gameObject);
			}
			Destroy(gameObject);
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag != "Player" && HealthCurrent > 0f)
		{
			// Entering water makes a non-fish turn 180° for 5 seconds. Other non-player triggers
			// turn non-animated, non-animal bots 180° ± 50° for 10 seconds.
			if (col.gameObject.layer == LayerMask.NameToLayer("Water") && Type != BotType.Fish)
			{
				turnAwayTimer = 5f;
				turnSpeed = 0f;
				tq = transform.rotation;
				transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y + 180f, 0f));
			}
			else if (!WithAnimation && Type != BotType.Animal)
			{
				turnAwayTimer = 10f;
				turnSpeed = 0f;
				tq = transform.rotation;
				transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y + 180f + Random.Range(-50, 50), 0f));
			}
		}
	}

	private void OnTriggerExit(Collider col)
	{
		// Leaving a "botBorder" trigger starts borderTimer, and the bot is destroyed 3 seconds
		// later.
		if (col.tag != "Player" && HealthCurrent > 0f && col.tag == "botBorder" && Type != BotType.Fish)
		{
			borderTimer = Time.deltaTime;
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		// Collisions turn non-animated, non-animal bots 180° ± 50° for 3 seconds, but only when no
		// turn is already running.
		if (!WithAnimation && Type != BotType.Animal && turnAwayTimer == 0f)
		{
			turnAwayTimer = 3f;
			turnSpeed = 0f;
			tq = transform.rotation;
			transform.rotation = Quaternion.Euler(new Vector3(0f, tq.eulerAngles.y + 180f + Random.Range(-50, 50), 0f));
		}
	}

	/// <summary>
	/// False sends Update straight to DelayedDestroy.
	/// </summary>
	public void SetActive(bool on)
	{
		isAlive = on;
	}
}

/*
 * Moves an arrow that starts as a child of a holder object and is released by Shoot. Shoot aims
 * the holder at the nearest point the main camera's ray hits, detaches the arrow, destroys the
 * holder and turns physics on. After a 0.3 s grace period, a collision sticks the arrow to
 * whatever it hit and freezes it. If the target is an animal with a BotController, it also takes
 * damage. Once the arrow has hit, destroyTimer counts down and then removes it.
 */
using System.Linq;
using UnityEngine;

public class Arrow : MonoBehaviour {
	public Collider coll;

	public Rigidbody rbody;

	public ConstantForce force;

	public GameObject parentObject;

	public bool hasHit;

	public int damage = 20;

	public float destroyTimer = 10f;

	public Vector3 targetPosition;
	/// <summary>
	/// The grace timer counts down from 0.3. Collisions are ignored until it drops below zero.
	/// </summary>
	float tdestr;
	void Awake () {
		tdestr = 0.3f;
		coll = GetComponent<Collider>();
		rbody = GetComponent<Rigidbody>();
		force = GetComponent<ConstantForce>();
		parentObject = transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		tdestr -= Time.deltaTime;
		if (hasHit) {
			destroyTimer -= Time.deltaTime;
			if (destroyTimer <= 0f) {
				Destroy(gameObject);
			}
		}
	}

	public void Shoot() {
		Transform t_camera = Camera.main.transform;
		RaycastHit[] hits = Physics.RaycastAll(t_camera.position, t_camera.forward, 500f);
		// Hits on rigidbodies tagged Player are skipped, so the arrow never aims at the shooter.
		// If nothing is left, FirstOrDefault returns a default hit whose collider is null.
		RaycastHit hit = hits.OrderBy(h => h.distance).FirstOrDefault(h => h.rigidbody == null || !h.rigidbody.CompareTag("Player"));;

		if (hit.collider != null)
		{
			transform.parent.LookAt(hit.point);
			Debug.DrawLine(t_camera.position, hit.point, Color.red, 2f);
		}

		// The arrow is detached first because destroying the holder would also destroy its
		// children.
		transform.parent = null;
		Destroy(parentObject);
		coll.enabled = true;
		force.enabled = true;
		rbody.isKinematic = false;
		rbody.interpolation = RigidbodyInterpolation.Interpolate;
	}

	public void OnCollisionEnter(Collision other) {
		if (tdestr < 0f)
		{
			if (other.gameObject.tag == "Animal")
			{
				BotController botController = other.gameObject.GetComponent<BotController>();

				if (botController != null)
				{
					// The damage is random between 80% and 100% of the arrow's damage value. With
					// 20 that gives 16 to 20.
					botController.GetHit(Random.Range(damage * 0.8f, damage));

					BotController botControllerComplomentary = other.gameObject.GetComponent<BotController>();

					if (botControllerComplomentary != null && botControllerComplomentary.gameObject != null)
					{
						transform.parent = botControllerComplomentary.gameObject.transform;
					}
					else
					{
						transform.parent = other.transform;
					}
				}
			}
			else
			{
				transform.parent = other.transform;
			}

			hasHit = true;
			coll.enabled = false;
			force.enabled = false;
			rbody.velocity = Vector3.zero;
			rbody.isKinematic = true;
		}
	}
}

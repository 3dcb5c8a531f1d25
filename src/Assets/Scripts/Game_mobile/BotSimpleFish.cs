/*
 * Swims at a constant speed along local x, checking its distance from the start point on every
 * sixth frame. Once beyond 8 units, it turns 160–199° once and does not turn again until it is
 * back in range.
 */
using UnityEngine;

public class BotSimpleFish : MonoBehaviour
{
	private Vector3 startPoint;

	public float maxDistanceFromStartPoint = 40f;

	public float speed = 1f;

	private Vector3 direction;

	private float distanceFromStartPoint;

	private bool isFar;

	private const int STEPS_DELAY = 5;

	private int k;

	

	private void Start()
	{
		startPoint = transform.position;
		direction = Vector3.forward;
		direction = Vector3.right;
		speed = 1f;
		maxDistanceFromStartPoint = 8f;
	}

	private void Update()
	{
		k++;
		if (k > STEPS_DELAY)
		{
			k = 0;
			distanceFromStartPoint = (transform.position - startPoint).magnitude;
			if (distanceFromStartPoint < maxDistanceFromStartPoint)
			{
				isFar = false;
			}
			else if (!isFar)
			{
				transform.Rotate(Vector3.up, Random.Range(160, 200));
				isFar = true;
			}
		}
		transform.Translate(direction * speed * Time.deltaTime);
	}
}

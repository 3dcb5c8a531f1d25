/*
 * Spawns bots around this point at random intervals. A spawn happens only within a distance band
 * from the player, under per-point and scene-wide caps, and away from nearby bots. The prefab is
 * chosen from the list for the point's type using the weights in p.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotSpawnPoint : MonoBehaviour
{
	[Header("Основные параметры")]
	public BotType botType;

	/// <summary>
	/// Cap shared by every spawn point, checked against allBots.
	/// </summary>
	public static int maxBotsInScene = 10;

	public float maxInstanceDistance = 180f;

	public float minInstanceDistance = 70f;

	public float timer = 3f;

	public int randomInstancePercent = 50;

	public int maxBotsInSpawnPoint = 4;

	/// <summary>
	/// Percentage weights, one per prefab in the chosen list, summed cumulatively to pick an index.
	/// </summary>
	public int[] p;

	[Header("Списки префабов ботов")]
	public GameObject[] botBirds;

	public GameObject[] botAnimals;

	public GameObject[] botFishes;

	[Header("Список ботов текущей точки")]
	public List<GameObject> bots;

	/// <summary>
	/// Shared by all points. Each point's Start assigns a new empty list, and BotController removes
	/// a bot before destroying it.
	/// </summary>
	public static List<GameObject> allBots;

	private Transform pltr;

	private Transform wtrtr;

	private float d;

	private float md;

	private float t;

	private GameObject g;

	private int rnd;

	private void Start()
	{
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());
		if (GameObject.FindGameObjectWithTag("Player") == null)
		{
			return;
		}
		pltr = GameObject.FindGameObjectWithTag("Player").transform;
		wtrtr = GameObject.Find("WaterProDaytime").transform;
		bots = new List<GameObject>();
		allBots = new List<GameObject>();
		// A point more than 1 unit below the water becomes a fish spawner.
		if (transform.position.y < wtrtr.position.y - 1f)
		{
			botType = BotType.Fish;
		}
		// Staggers the first attempt to between 3 and timer + 3 seconds after Start.
		t = Random.Range(-3f, timer - 3f);
	}

	private void Update()
	{
		if (!pltr)
		{
			return;
		}
		t += Time.deltaTime;
		if (t > timer)
		{
			t = 0f;
			// Rolls 1–99, so a value of 50 succeeds on 50 of the 99 rolls.
			rnd = Random.Range(1, 100);
			if (rnd <= randomInstancePercent)
			{
				CreateBot(botType);
			}
		}
	}

	private void CreateBot(BotType type)
	{
		if (allBots.Count >= maxBotsInScene || bots.Count >= maxBotsInSpawnPoint)
		{
			return;
		}
		d = Vector3.Distance(pltr.position, transform.position);
		if (d <= minInstanceDistance || d >= maxInstanceDistance)
		{
			return;
		}
		md = 99999f;
		// Finds the nearest live bot of this point, ignoring any sitting on the point itself.
		// Destroyed entries are removed, and i-- keeps the next entry from being skipped.
		for (int i = 0; i < bots.Count; i++)
		{
			if (bots[i] != null)
			{
				d = Vector3.Distance(bots[i].transform.position, transform.position);
				if (0.001f < d && d < md)
				{
					md = d;
				}
			}
			else
			{
				bots.RemoveAt(i--);
			}
		}
		// Fish spawns are skipped 90% of the time.
		if (type == BotType.Fish && Random.Range(0, 100) < 90)
		{
			md = 0f;
		}
		// Spawns only when the nearest bot is more than 8 units away; with no bots, md stays
		// 99999.
		if (md <= 8f)
		{
			return;
		}
		int chance = Random.Range(0, 100);
		int chanceSum = 0;
		int j;
		// With p {30, 70}, a chance of 45 passes 30 and stops at 100, so j is 1.
		for (j = 0; j < p.Length; j++)
		{
			chanceSum += p[j];
			if (chance < chanceSum)
			{
				break;
			}
		}
		switch (type)
		{
		case BotType.Fish:
			g = Instantiate(botFishes[j], new Vector3(transform.position.x, Random.Range(transform.position.y + 2f, wtrtr.position.y - 1f), transform.position.z), Quaternion.Euler(new Vector3(0f, Random.Range(0, 359), 0f)));
			break;
		case BotType.Animal:
			g = Instantiate(botAnimals[j], transform.position + new Vector3(0f, 1f, 0f), Quaternion.Euler(new Vector3(0f, Random.Range(0, 359), 0f)));
			break;
		case BotType.Bird:
			g = Instantiate(botBirds[j], transform.position + new Vector3(0f, Random.Range(5f, 10f), 0f), Quaternion.Euler(new Vector3(0f, Random.Range(0, 359), 0f)));
			break;
		}
		g.GetComponent<BotController>().WaterHeight = wtrtr.position.y;
		g.transform.SetParent(transform);
		bots.Add(g);
		allBots.Add(g);
		// Purges destroyed bots so allBots.Count reflects only live ones.
		allBots.RemoveAll(allBot => allBot == null);
		foreach (GameObject bot in bots)
		{
			if (bot == null)
			{
				allBots.Remove(bot);
			}
		}
	}
}

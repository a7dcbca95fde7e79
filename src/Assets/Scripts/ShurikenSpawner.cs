/*
 * Schedules shurikens by distance run. Whenever ConstVariable's displacement has moved more than
 * 100 past the last roll, it rolls 0.5 below running speed 2.4 and 0.6 otherwise. A success queues
 * one shuriken, or two above speed 3.2, replacing any still queued. Queued shurikens spawn 1.5 s
 * apart. Init resets both counters for a new run.
 */
using UnityEngine;

public class ShurikenSpawner : MonoBehaviour {

	public static ShurikenSpawner SS;
	private Vector3 spawnPos = Vector3.zero;

    public Transform Prefab_Shuriken;

    private Transform player;

	private float term = 1.5f;
	private float displacementTerm = 100f;
	
	private int countShuriken;

	private float timer;

	private float lastSpawnedDisplacement;
	private float probability;

	void Awake()
	{
		SS = this;
	}
	// Use this for initialization
	void Start () {
		spawnPos.Set(ConstVariable.halfWidth - 0.1f, 0f, 0f);
	}

	public void Init()
	{
		lastSpawnedDisplacement = 0f;
		countShuriken = 0;
	}

	
	// Update is called once per frame
	void Update () {
		if(ConstVariable.CV.systemState != SystemState.Play)
		{
			return;
		}
		if(ConstVariable.CV.isThisFrameSkip)
		{
			return;
		}
		if(ConstVariable.CV.displacement - lastSpawnedDisplacement > displacementTerm)
		{
			lastSpawnedDisplacement = ConstVariable.CV.displacement;

			if(ConstVariable.CV.RunningSpeed < 2.4f)
			{
				probability = 0.5f;
			}
			else if(ConstVariable.CV.RunningSpeed < 3f)
			{
				probability = 0.6f;
			}
			else
			{
				probability = 0.6f;
			}
			if(Random.value < probability)
			{
				if(ConstVariable.CV.RunningSpeed > 3.2f)
				{
					countShuriken = 2;
				}
				else
				{
					countShuriken = 1;
				}
				// Starting the timer at term makes the first shuriken spawn on the next unskipped
				// frame.
				timer = term;
			}
		}
		if(countShuriken > 0)
		{
			timer += Time.deltaTime;

			if(timer > term)
			{
				timer = 0f;
				countShuriken--;
                // Shuriken.OnSpawned replaces this spawn position.
                PoolManager.Pools["Pool"].Spawn(Prefab_Shuriken, transform.position, Quaternion.identity);
			}
		}
	}
}

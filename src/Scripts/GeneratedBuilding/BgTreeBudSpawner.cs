/*
 * While in play, checks every 0.066 seconds whether term seconds have passed since the last spawn.
 * When they have, it spawns the next of two bud prefabs from the "BG" pool here and rolls a new
 * term.
 */
using UnityEngine;

public class BgTreeBudSpawner : MonoBehaviour
{
	private Transform trans;
	private float lastSpawnedTime;
	
	public Transform[] Prefab_BgBud;
	private int spawnIndexBud;

	private float term = 5;
	
	float lastUpdateTime;
	float updateDeltaTime = 0.066f;
	
	Vector3 vecTemp = Vector3.zero;

	void Start ()
	{
		trans = transform;
		// The int overload gives a whole number of seconds from 2 to 5.
		term = Random.Range(2, 6);
	}

	void Update ()
	{
		if (ConstVariable.CV.systemState != SystemState.Play)
			return;
		
		if (Time.time - lastUpdateTime < updateDeltaTime)
			return;
		lastUpdateTime = Time.time;
		
		if (Time.time - lastSpawnedTime < term)
			return;

		lastSpawnedTime = Time.time;
		term = Random.Range(2, 6);

		// The index alternates 1, 0, 1, so Prefab_BgBud needs at least two entries.
		spawnIndexBud = (spawnIndexBud + 1) % 2;
		PoolManager.Pools["BG"].Spawn(Prefab_BgBud[spawnIndexBud], trans.position, Quaternion.identity);
	}
}

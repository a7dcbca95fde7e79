using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns what stands on the roofs (pots, blue and red scarecrows) and the hit effects.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
	public static ObjectSpawner OS;

	public Transform Prefab_Pot;
	public Transform Prefab_EnemyScarecrowBlue;
	public Transform Prefab_EnemyScarecrowRed;
	
	public Transform Prefab_EffectBlade;
	public Transform Prefab_EffectHit;
	public Transform Prefab_EffectPlusScore;
	
	/// <summary>
	/// roof width for each pot, and for each enemy
	/// </summary>
	private float potWidth = 3f;
	private float enemyWidth = 2f;
	
	// spawned transform, and its pool
	private Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
	
	private Vector3 tempVector = Vector3.zero;

	void Awake()
	{
		OS = this;
	}
	
	/// <summary>
	/// A new run, or the main menu, starts clean.
	/// </summary>
	public void Init()
	{
		foreach(KeyValuePair<Transform, string> pair in spawned)
		{
			if(pair.Key.gameObject.active)
			{
				pair.Key.parent = null;
				PoolManager.Pools[pair.Value].Despawn(pair.Key);
			}
		}
		spawned.Clear();
	}
	
	public void SpawnPot(Transform building, float width)
	{
		int count = (int)(width / potWidth);
		for(int i=0;i<count;++i)
		{
			SpawnOnRoof(Prefab_Pot, building, width, i, count);
		}
	}
	
	public void SpawnEnemy(Transform building, float width)
	{
		int count = (int)(width / enemyWidth);
		for(int i=0;i<count;++i)
		{
			if(Random.value < 0.5f)
				SpawnOnRoof(Prefab_EnemyScarecrowBlue, building, width, i, count);
			else
				SpawnOnRoof(Prefab_EnemyScarecrowRed, building, width, i, count);
		}
	}
	
	/// <summary>
	/// on the roof's top surface, at a random place of the i-th of count parts of its width
	/// </summary>
	private void SpawnOnRoof(Transform prefab, Transform building, float width, int i, int count)
	{
		float part = (width - 0.5f) / count;
		tempVector.Set(building.position.x + 0.25f + part * (i + Random.Range(0.2f, 0.8f)),
			building.position.y,
			building.position.z - 0.05f);
		
		Transform trans = Spawn("Pool", prefab, tempVector);
		trans.parent = building;
	}
	
	public void SpawnEffectBlade(Vector3 pos)
	{
		Spawn("Effect", Prefab_EffectBlade, pos);
	}
	
	public void SpawnEffectHit(Vector3 pos)
	{
		Spawn("Effect", Prefab_EffectHit, pos);
	}
	
	public void SpawnEffectPlusScore(Vector3 pos, int score)
	{
		Spawn("Effect", Prefab_EffectPlusScore, pos).GetComponent<EffectPlusScore>().SetScore(score);
	}
	
	private Transform Spawn(string poolName, Transform prefab, Vector3 pos)
	{
		Transform trans = PoolManager.Pools[poolName].Spawn(prefab, pos, Quaternion.identity);
		spawned[trans] = poolName;
		return trans;
	}
}

// Stand-in for PathologicalGames' PoolManager: named pools that reuse despawned instances of a prefab, or clone the prefab as Unity does.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly PathologicalGames.SpawnPoolsDict Pools = new PathologicalGames.SpawnPoolsDict();
}

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>The pool of that name, made on first use.</summary>
		public SpawnPool this[string poolName]
		{
			get
			{
				if (!pools.TryGetValue(poolName, out SpawnPool pool))
					pools[poolName] = pool = new SpawnPool();
				return pool;
			}
		}

		internal void Clear()
		{
			pools.Clear();
		}
	}

	public class SpawnPool
	{
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

		/// <summary>Reuses a despawned instance of the prefab or clones it, places it, activates it (OnEnable, and Awake the first time), then sends OnSpawned.</summary>
		public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			Transform inst = null;
			foreach (KeyValuePair<Transform, Transform> pair in prefabOf)
			{
				if (pair.Value == prefab && pair.Key && !pair.Key.gameObject.activeSelf)
				{
					inst = pair.Key;
					break;
				}
			}
			if (inst == null)
			{
				inst = (Transform)Object.Instantiate(prefab);
				prefabOf[inst] = prefab;
			}
			inst.parent = null;
			inst.position = position;
			inst.rotation = rotation;
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned");
			return inst;
		}

		/// <summary>Sends OnDespawned and deactivates the instance, ready for reuse.</summary>
		public void Despawn(Transform instance)
		{
			if (!instance.gameObject.activeSelf)
				return;
			instance.gameObject.SendMessage("OnDespawned");
			instance.gameObject.SetActive(false);
			instance.parent = null;
		}
	}
}

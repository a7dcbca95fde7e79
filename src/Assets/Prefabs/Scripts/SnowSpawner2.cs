/*
 * Emits snow from the "Snows" pool. Whenever more than spawningTerm seconds (0.06 by default) have
 * passed, Update spawns SpawningNum instances at a random x offset from this object. Each instance
 * is parented to this object.
 */
using UnityEngine;

public class SnowSpawner2 : MonoBehaviour {
	
	public	const int		MAX_FLOATINGS_NUM	= 50;
	
	private	Transform		trans;
	public	Transform		Prefab_Snow;
	private Vector3	randPos				= Vector3.zero;
	private Transform[]		floatings;
	public	static	float	windSpeed;

	private	int				curSpawningIndex;
	public	float			spawningTerm	= 0.06f;
	private	float			lastSpawnedTime;
	public	int				SpawningNum		= 3;
	// Use this for initialization
	void Start () {
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () {

		if(Time.time - lastSpawnedTime > spawningTerm)
			for(int i = 0  ;  i < SpawningNum ; i ++)
            {
				// The offset is a random float from -2 to 2.5 along world x, so the snow spreads
				// unevenly toward the right.
				randPos.Set(Random.Range(-2.0f, 2.5f), 0, 0);
				
				// The spawned instance is parented to the spawner, so it moves with it.
				PoolManager.Pools["Snows"].Spawn(Prefab_Snow, trans.position + randPos, trans.rotation).parent = trans;
				
				lastSpawnedTime = Time.time;
			}
	}

	void OnGUI()
	{
	}
}

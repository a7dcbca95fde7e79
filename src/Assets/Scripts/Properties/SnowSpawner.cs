/*
 * Every spawningTerm seconds, spawns SpawningNum snow prefabs from the "Snows" pool at a random x
 * offset from this object and parents them to it.
 */
using UnityEngine;

public class SnowSpawner : MonoBehaviour {

	public const int MAX_FLOATINGS_NUM = 25;
	
	Transform trans;
	
	
	public Transform Prefab_Snow;
	
	Transform[] floatings;
	

	public static float windSpeed = 0;
	
	int curSpawningIndex = 0;
	float lastSpawnedTime = 0;
	public float spawningTerm = 0.06f;
	
	public int SpawningNum = 3;

	Vector3 randPos = Vector3.zero;

	// Use this for initialization
	void Start () { 

		trans = transform;

		
	}
	
	// Update is called once per frame
	void Update () {
	
		// With the 0.06 s term at 60 fps, the strict > passes every fourth frame (4 × 0.0167 =
		// 0.067 s).
		if( Time.time - lastSpawnedTime > spawningTerm)
		{
			for( int i = 0; i < SpawningNum; i++)
			{
				randPos.Set( Random.Range(-2f, 2.5f), 0, 0);
				
				PoolManager.Pools["Snows"].Spawn( Prefab_Snow, trans.position + randPos, trans.rotation).parent = trans;
				
				lastSpawnedTime = Time.time;
			}
		}

	}
	
	void OnGUI()
	{
	}
	
}

/*
 * During Play, spawns a random background prefab from the "BG" pool at this object's position
 * every 5 to 6 seconds, checking at most every 66 ms. A spawn never repeats the previous prefab
 * when more than one exists, and gets an x scale of 0.8 or 1. InitSpawnTime restarts the interval
 * from the moment it is called.
 */
using UnityEngine;
using PathologicalGames;

public class BgTreeManager : MonoBehaviour { 

	Transform trans;
	
	public Transform[] Prefab_BgObject;
	public Transform transBasis;
	float randomGap0;
	public float minGap;
	public float maxGap;
	Transform lastObjectTrans;

	int lastSpawnedIndex;
	Vector3 tempVector = Vector3.zero;
	float lastObjectWidth;
	

	
	float lastSpawnedTime;
	
	float term = 4f;
	
	float lastUpdateTime;
	float updateDeltaTime = 66f / 1000;

	
	#region INITIALIZE
	void Start () { 
		trans = transform;
		lastUpdateTime = Time.time;

		lastSpawnedTime = Time.time;
		
		term = Random.Range(5f, 6f);		
		Init();
	}
	
	
	void Init(){
	}
	#endregion


	#region UP~DATE
	void Update () {
		if(ConstVariable.CV.systemState != SystemState.Play){
			return;
		}
		if(Time.time - lastUpdateTime < updateDeltaTime){
			return;
		}
		lastUpdateTime = Time.time;
		
		if(Time.time - lastSpawnedTime < term)return;
		lastSpawnedTime = Time.time;
		term = Random.Range(5f, 6f);
		int spawnIndex = Random.Range(0, Prefab_BgObject.Length);
		// Steps to the next prefab to avoid an immediate repeat: with 3 prefabs, a last index of 2
		// and a draw of 2, the result is 0. With one prefab it wraps back to 0. Since
		// lastSpawnedIndex starts at 0, the first spawn is never prefab 0.
		if(spawnIndex == lastSpawnedIndex){
			spawnIndex = (spawnIndex+1)%Prefab_BgObject.Length;
		}lastSpawnedIndex = spawnIndex;		

		lastObjectTrans = PoolManager.Pools["BG"].Spawn(Prefab_BgObject[spawnIndex], trans.position, Quaternion.identity);
		
		
		//scale setting.
		switch(Random.Range(0, 2)){
			case 0:
					tempVector.Set(0.8f, lastObjectTrans.localScale.y, lastObjectTrans.localScale.z);
				break;
			case 1:
					tempVector.Set(1f, lastObjectTrans.localScale.y, lastObjectTrans.localScale.z);
				break;
		}
		lastObjectTrans.localScale = tempVector;
	}
	#endregion

	public void InitSpawnTime(){
		lastSpawnedTime = Time.time;
	}
}

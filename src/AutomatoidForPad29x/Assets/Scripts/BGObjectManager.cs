/*
 * Runs one independent lane of background objects per prefab, each spawned from the "BG" pool and
 * parented to this manager. Each lane tracks its last object, that object's sprite width and a
 * random gap. The next object goes at the last one's x plus its width plus the gap. Init pre-fills
 * each lane rightward from transBasis up to this object's x unless IsBgFront. Update, throttled to
 * 66 ms, adds an object whenever a lane's last one has scrolled a full gap away. minGap, maxGap,
 * minY and maxY are indexed like Prefab_BgObject.
 */
using UnityEngine;
using PathologicalGames;
//
//This class is ... only for BG objects or Building spawning & handling.
//
public class BGObjectManager : MonoBehaviour { 

	Transform trans;
	
	public Transform[] Prefab_BgObject;
	public Transform transBasis;
	float[] randomGap0;
	public float[] minGap;
	public float[] maxGap;
	Transform[] lastObjectTrans;

	Vector3 tempVector = Vector3.zero;
	float[] lastObjectWidth;
	public float[] minY;
	public float[] maxY;
	public bool IsBgFront;

	public bool IsCloud;

	/// <summary>
	/// All lanes share this count; in cloud mode its parity alternates between high and low
	/// placement.
	/// </summary>
	int objectCount;




	float lastUpdateTime;
	float updateDeltaTime = 66f/1000;

	
	#region INITIALIZE
	void Start () { 
		trans = transform;
		randomGap0 = new float[Prefab_BgObject.Length];
		lastObjectTrans = new Transform[Prefab_BgObject.Length];
		lastObjectWidth = new float[Prefab_BgObject.Length];

		lastUpdateTime = Time.time;
		Init();
	}
	
	
	void Init(){
		objectCount = 0;
		for(int i=0; i<Prefab_BgObject.Length; i++){			
			// Every lane starts from transBasis with a width of zero, so the first object sits one
			// gap to its right.
			lastObjectTrans[i] = transBasis;
			if(IsBgFront)continue;

			//a item loop
			for(int j=0;j<10;j++){

				randomGap0[i] = Random.Range(minGap[i], maxGap[i]);

				if(IsCloud){
					objectCount++;
					
					if((objectCount % 2) == 0){
						
						// On even counts the object is lifted by an extra maxY on top of its
						// random height.
						tempVector.Set(lastObjectTrans[i].position.x + lastObjectWidth[i] + randomGap0[i],
						               trans.position.y + maxY[i]+ Random.Range(minY[i],maxY[i]) ,
						               trans.position.z);
					}else{
						tempVector.Set(lastObjectTrans[i].position.x + lastObjectWidth[i] + randomGap0[i],
						               trans.position.y + Random.Range(minY[i],maxY[i]) ,
						               trans.position.z);
					}
				}else{
					tempVector.Set(lastObjectTrans[i].position.x + lastObjectWidth[i] + randomGap0[i],
					               trans.position.y + Random.Range(minY[i],maxY[i]) ,
					               trans.position.z);
				}
				// Skips any position past the spawn point. The lane's last object stays the same,
				// so later tries differ only by a newly drawn gap.
				if(tempVector.x > trans.position.x)continue;
			
				//spawn
				lastObjectTrans[i] = PoolManager.Pools["BG"].Spawn(Prefab_BgObject[i], tempVector, Quaternion.identity);
				lastObjectTrans[i].parent = trans;
				lastObjectWidth[i] = lastObjectTrans[i].GetComponent<tk2dSprite>().GetBounds().size.x;
			}
			
		}
	}
	#endregion


	#region UP~DATE
	void Update () {
		if(Time.time - lastUpdateTime < updateDeltaTime){
			return;
		}
		lastUpdateTime = Time.time;
		
		//spawn hold or do

			for(int i=0; i<Prefab_BgObject.Length; i++){
				// Example: with spawn x 5, the last object at 2 and a width of 1, the space is 5-3
				// = 2. Against a gap of 1.5 that qualifies, so the new object goes to 4.5. Spacing
				// stays exact however late the check runs.
				if(trans.position.x - (lastObjectTrans[i].position.x + lastObjectWidth[i]) >= randomGap0[i]){
					if(IsCloud){
						objectCount++;
						
						if((objectCount % 2) == 0){
							objectCount = 0;
							tempVector.Set(lastObjectTrans[i].position.x + lastObjectWidth[i] + randomGap0[i],
							               trans.position.y + maxY[i]+ Random.Range(minY[i],maxY[i]) ,
							               trans.position.z);
						}else{
							tempVector.Set(lastObjectTrans[i].position.x + lastObjectWidth[i] + randomGap0[i],
							               trans.position.y + Random.Range(minY[i],maxY[i]) ,
							               trans.position.z);
						}
					}else{
						tempVector.Set(lastObjectTrans[i].position.x + lastObjectWidth[i] + randomGap0[i],
						               trans.position.y + Random.Range(minY[i],maxY[i]) ,
						               trans.position.z);
					}
					lastObjectTrans[i] = PoolManager.Pools["BG"].Spawn(Prefab_BgObject[i], tempVector, Quaternion.identity);
					lastObjectTrans[i].parent = trans;
					lastObjectWidth[i] = lastObjectTrans[i].GetComponent<tk2dSprite>().GetBounds().size.x;
					randomGap0[i] = Random.Range(minGap[i],maxGap[i]);
				}
			}
	}
	#endregion

}

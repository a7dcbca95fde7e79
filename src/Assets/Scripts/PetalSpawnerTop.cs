/*
 * Keeps itself on the left screen edge and spawns petals under the opposite condition to
 * PetalSpawner: outside Play, or in Play while RunnerPlayer.RP.stateStart is 1 or less.
 */
using UnityEngine;
using PathologicalGames;///garbage 최소화.(call spawn & despawn)

public class PetalSpawnerTop : MonoBehaviour { 
	Transform trans;
	public Transform Prefab_Petal;
	public float spawningTerm = 0.2f;
	float timerSpawning;
	Vector3 randPos = Vector3.zero;
	public int SpawningNum = 2;

	void Start () { 
		trans = transform;
		trans.position = new Vector3(-ConstVariable.halfWidth, trans.position.y, trans.position.z);
	}
	
	void Update () {

		if(ConstVariable.CV.systemState == SystemState.Play){
			if(RunnerPlayer.RP.stateStart >1){
				return;
			}
		}
		if(ConstVariable.CV.isThisFrameSkip)return;
		timerSpawning += Time.deltaTime;
		if(timerSpawning > spawningTerm){

			timerSpawning = 0f;
			for(int i=0;i<SpawningNum;i++){
				// Spreads petals along x from 0 to the full screen width plus 1, so halfWidth 3
				// gives 0 to 7.
				randPos.Set(Random.Range(0f, ConstVariable.halfWidth * 2 + 1f), 0f,0f);
				
				PoolManager.Pools["Floatings"].Spawn(Prefab_Petal, trans.position + randPos, trans.rotation).parent = trans;
			}

		}

	}
}

/*
 * Each spawn plays either the default clip or AnimNamePrefix plus a random index from MinIndex to
 * MaxIndex. When the clip completes, the object detaches and despawns into the PoolName pool if it
 * is still active.
 */
using UnityEngine;
using PathologicalGames;///garbage 최소화.(call spawn & despawn)

public class SelfDespawnOnAnimComplete : MonoBehaviour {
	tk2dAnimatedSprite anim;
	public string PoolName;
	public string AnimNamePrefix = string.Empty;
	public int MinIndex;
	public int MaxIndex;
	void Awake(){
		anim = GetComponent<tk2dAnimatedSprite>();
		if(anim != null){
		anim.animationCompleteDelegate = SelfDespawn;
	}	}
	
	public void OnSpawned(){
		if(AnimNamePrefix == string.Empty || MaxIndex == 0)anim.Play();
		else anim.Play(AnimNamePrefix + Random.Range(MinIndex, MaxIndex + 1));
	}
	
	public void SelfDespawn(tk2dAnimatedSprite sprite, int clipId){
		transform.parent = null;
		if(gameObject.active)
		PoolManager.Pools[PoolName].Despawn(transform);
	}
}

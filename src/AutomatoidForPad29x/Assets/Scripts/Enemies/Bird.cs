/*
 * A pooled bird idles until it is within a random notice distance, then flies off with random
 * acceleration. It despawns to "Pool" past the left edge or above y 2.1. OnEnable re-randomizes it
 * from Building.curResetPosX.
 */
using UnityEngine;
using PathologicalGames;

public class Bird : MonoBehaviour {

	Transform trans;
	tk2dAnimatedSprite anim;

	float velX;
	float velY;
	float accX;
	float accY;

	float noticeRange;
	bool isNoticed;

	public AudioSource audioSrc;
	public AudioClip[] audioClips;

	void Awake () {
		trans = transform;
		anim = GetComponent<tk2dAnimatedSprite>();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!isNoticed){
			if(trans.position.x + 1.0f < noticeRange){
				isNoticed = true;
				anim.Play("Fly");
			}
		}
		
		if(isNoticed){
			velX += Time.deltaTime * accX;
			velY += Time.deltaTime * accY;
			trans.Translate((Vector3.up * velY + Vector3.right * ( velX + ConstVariable.CV.RunningSpeed * 0.5f) ) * Time.deltaTime, Space.World);
		}
		if(trans.position.x < -ConstVariable.halfWidth-0.05f || trans.position.y > 2.1f){
			PoolManager.Pools["Pool"].Despawn(trans);
		}
	}
	
	void OnEnable(){
		Reset(Building.curResetPosX);
	}
	
	public void Reset(float triggerX){
		isNoticed = false;
		// Example: at x 4 with a trigger of 1 and a factor of 0.5, noticeRange is 1.5, so the bird
		// takes flight once its x drops below 0.5.
		noticeRange = (trans.position.x - triggerX) * Random.Range(0.5f, 1.0f);
		velY = Random.Range(0.6f, 0.625f);
		accY = Random.Range(0.6f, 2.1875f);
		velX = 0f;
		// The horizontal push is zero at RunningSpeed 1.875 and scales with the difference from
		// it. Its sign also decides whether the bird is turned 180 degrees.
		accX = (ConstVariable.CV.RunningSpeed - 1.875f) * Random.Range(-1f, 1f);
		trans.rotation = Quaternion.Euler(0, accX < 0 ? 0 : 180, 0);
		anim.Play("Idle");
	}
}

/*
 * Drifts a pooled petal down and left while it spins, and returns it to the "Floatings" pool once
 * it leaves the left edge or drops below y -0.5. OnSpawned draws its drift velocity, start angle
 * and spin rate. Update steps at most every 20 ms and scales both motion and spin by the real
 * elapsed time.
 */
using UnityEngine;
using PathologicalGames;

public class Petal : MonoBehaviour {
	
	Transform trans;
	tk2dAnimatedSprite anim;
	
	public float hSpeedMin = 0.01f;
	public float hSpeedMax = 0.02f;
	public float vSpeedMin = 0.1f;
	public float vSpeedMax = 0.2f;
	public float vSpeedRate = 1f;
	float hSpeed;
	float vSpeed;
	
	
	float rotateSpeed;
	
	public float AbsSpeed;
	public float relativeSpeed = 1f;
	
	public string AnimNamePrefix = string.Empty;

	Vector3 vecSelfVSpeed = new Vector3(0, -0.2f, 0);
	Vector3 vecRelHSpeed;

	float lastUpdateTime;
	float updateDeltaTime = 20f/1000f;
	float realDeltaTime;

	Vector3 vecSpeed = Vector3.one;

	void Awake(){
		trans = transform;
		anim = GetComponent<tk2dAnimatedSprite>();
		// Computed only once, so changing relativeSpeed after Awake does not alter the scroll.
		vecRelHSpeed = new Vector3(-relativeSpeed, 0,0);
	}

	void Update () {
		
		if(Time.time - lastUpdateTime < updateDeltaTime){
			return;
		}realDeltaTime = Time.time  - lastUpdateTime;		
		lastUpdateTime = Time.time;



//Rotation.>>
		trans.Rotate(Vector3.forward, realDeltaTime * rotateSpeed, Space.World);
//Rotation.<<

		trans.Translate( (vecSpeed + vecRelHSpeed * ConstVariable.CV.RunningSpeed
		+ trans.up.normalized * -0.2f)
		* realDeltaTime, Space.World);

		if(trans.position.x< -ConstVariable.halfWidth || trans.position.y <-0.5f){
			PoolManager.Pools["Floatings"].Despawn(trans);
		}
	}
	
	
	void OnSpawned(){
		// Resets the clock so the first step after reuse does not count the time the petal spent
		// in the pool.
		lastUpdateTime = Time.time;
		hSpeed = Random.Range(hSpeedMin, hSpeedMax);
		vSpeed = Random.Range(vSpeedMin, vSpeedMax);

		vecSpeed.Set(- Random.Range(hSpeedMin, hSpeedMax),
		             -Random.Range(vSpeedMin, vSpeedMax),
		             0);
		            
		//Random start rotation.(0~360)
		trans.Rotate(Vector3.forward * Random.Range(0f,360f));
		//Cached rotation speed.
		rotateSpeed = Random.Range(90f,180f);
			//Anim.
			anim.Play(Random.Range(0f,2f));
	}
}

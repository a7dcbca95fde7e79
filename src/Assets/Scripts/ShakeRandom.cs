/*
 * SetShakeOn starts a shake that jumps the object's local position to random x and y offsets
 * within ±intensity for the given duration. When the shake ends, the object is set back to the
 * local origin. Update runs only in Play and at most every 40 ms.
 */
using UnityEngine;

public class ShakeRandom : MonoBehaviour {

	Transform trans;
	
	bool isShaking;
	float timer;
	Vector3 posOrigin;
	
	float timerShake;
	
	float intensity;
	float shakeTerm = 20f/1000f;

	Vector3 vecTemp = Vector3.zero;

	float lastUpdateTime;
	float updateTime = 40f / 1000f;
	float realDeltaTime;
	void Start () {
		trans = transform;
		
		posOrigin = Vector3.zero;
		lastUpdateTime = Time.time;
	}

	public void SetShakeOn(float _intensity, float duration){
		isShaking = true;
		intensity = _intensity;
		timer = duration;
	}
	
	void Update () {
		if(ConstVariable.CV.systemState != SystemState.Play)return;

		if(Time.time - lastUpdateTime < updateTime){
			return;
		} realDeltaTime = Time.time - lastUpdateTime;

		lastUpdateTime = Time.time;

		if(isShaking){
			timer -= realDeltaTime;
			if(timer<0f){
				isShaking = false;
				trans.localPosition = posOrigin;
			}else{
				timerShake -= realDeltaTime;
				// shakeTerm is 20 ms but Update steps at least 40 ms apart, so a new offset is
				// chosen on every step.
				if(timerShake<=0f){
					timerShake=shakeTerm;
					vecTemp.Set(
					posOrigin.x + Random.Range(-intensity,intensity),
					posOrigin.y + Random.Range(-intensity,intensity),
					posOrigin.z);
					trans.localPosition = vecTemp;
				}
			}
		}
	}
}

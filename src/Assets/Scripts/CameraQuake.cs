using UnityEngine;

/// <summary>
/// Vertical shake for the camera, reached through the static CQ set in Awake. Each offset is undone
/// before the next is applied, so the camera ends where it started.
/// </summary>
public class CameraQuake : MonoBehaviour {
	public static CameraQuake CQ;
	
	private Transform trans;
	
	private bool isQuaking;
	
	private float intensity;
	private float timer;
	private float timerPingPong;
	
	private float quakeTimer;
	
	private float freq;
	private float duration;
	
	private Vector3 lastQuakeVector = Vector3.zero;
	
	/// <summary>
	/// quake term (1st value) :
	/// update quake position each "quakeTerm"
	/// </summary>
	private float quakeTerm = 0.02f;
	
	private float sign = 1f;
	
	private void Awake(){
		CQ = this;	
	}
	
	// Use this for initialization
	private void Start () {
		trans = transform;
	}
	
	/// 얘는 프레임 그려지는 카메라에 다이렉트로 들어가므로 GameSpeed에 영향 X
	private void Update () {
		if(ConstVariable.CV.isThisFrameSkip)
			return;
		
		if(isQuaking && timer > 0f){
			timerPingPong += Time.deltaTime;
			timer -= Time.deltaTime;
			
			if(timer <= 0f){
				timer = 0f;
				intensity = 0f;
				
				//pos as start y position
				trans.Translate(-lastQuakeVector);
				lastQuakeVector = Vector3.zero;
				
				isQuaking = false;
			}
			else{
				///next time cut
				///intense
				quakeTimer -= Time.deltaTime;
				if(quakeTimer <= 0f){
					
					// Undo the previous offset first, or the offsets would add up and the camera
					// would drift.
					trans.Translate(-lastQuakeVector);
					
					sign *= -1f;
					
					// The sign flips each step, so the camera swings up and down. PingPong(t,
					// 0.33) - 0.165 lies in ±0.165, so the factor is 2 ± 0.0825. With intensity
					// 0.0056 the offset is about 0.0107 to 0.0117.
					lastQuakeVector.Set(0f, sign * intensity*(2f + (Mathf.PingPong(timerPingPong, 0.33f)-0.165f)*0.5f), 0f);
					
					trans.Translate(lastQuakeVector);
					
					quakeTimer = quakeTerm;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the quake on.
	/// </summary>
	/// <param name='_intensity'>
	/// 
	/// with _intensity & value range (0 ~1)
	/// determines highest peak y value
	/// </param>
	/// <param name='_duration'>
	/// _duration.
	/// the length time of quaking
	/// </param>
	public void SetQuakeOn(float _intensity, float _duration){
		// A running shake with a longer duration is kept. An equal or longer request restarts the
		// shake.
		if(isQuaking && duration > _duration)
			return;
		
		/////
		intensity = Mathf.Clamp01(_intensity);
		timer = _duration;
		duration = _duration;
		quakeTimer = quakeTerm;
		
		isQuaking = true;
		
		// PingPong(t, 0.33) repeats every 0.66, so this starts the wobble at a random phase.
		timerPingPong = Random.Range (0f, 0.66f);
	}
}

/*
 * Drives a shuriken hazard through a state machine split across Update, an animation callback and
 * SetHit. In state 0 it is pinned to the camera near the right edge and tracks the player's height
 * for 2.5 s. It then plays a second warning with a beep as state 1, and that clip's completion
 * callback frees it into state 3, flying left at running speed plus 1. A hit from the attack
 * sphere removes it outright during warnings, or knocks it away as state 4 with score, combo and
 * effects. Leaving bounds or leaving play despawns it.
 */
using UnityEngine;

public class Shuriken : MonoBehaviour {

    private Transform trans;

	
    public Collider colAttacked;

	private tk2dAnimatedSprite anim;

	public Transform Effect_HitOutShuriken;

	public AudioSource AsHitOut;
	public AudioSource AsRotate;

	public AudioClip[] ClipsHitOut;
	
	private LayerMask playerAttackLayer;


	private int stateIndex;
	private float timer;

	private Vector3 tempVector = Vector3.zero;

	private float state0VSpeed = 0.5f;
	private float dir;

	private float blinkTerm = 0.15f;
	private float blinkTimer;

	private float tempHSpeed;
	private float state2HSpeed = 3f;

	private float plusHSpeed = 1f;
	private Color colorTemp = Color.white;

	private float speedRate = 1f;
	private Vector3 vecHit = Vector3.one;
	
	void Awake()
    {
        trans = transform;
		anim = GetComponent<tk2dAnimatedSprite>();
	}

    // Use this for initialization
    void Start () {
		playerAttackLayer = LayerMask.NameToLayer("PlayerAttack");
	}
	public void OnSpawned()
	{
		trans.localScale = Vector3.one;
		collider.enabled = true;
		colAttacked.enabled = true;
		stateIndex = 0;
		timer = 0f;
		anim.color = Color.white;
		blinkTimer = 0f;
		// Replaces the spawner's position: x at halfWidth - 0.1 and y within ±0.2 of the player.
		tempVector.Set(ConstVariable.halfWidth - 0.1f, RunnerPlayer.RP.trans.position.y + Random.Range(-0.2f, 0.2f), trans.position.z);
        trans.position = tempVector;
		trans.rotation = Quaternion.identity;
		// Parenting to the camera keeps the warning fixed on screen while the camera moves.
		trans.parent = Camera.mainCamera.transform;
		anim.Play("Shuriken_Warning1");
		anim.SetFrame(0);

		tempHSpeed = ConstVariable.CV.RunningSpeed;
	}
	// Update is called once per frame
	void Update () {
		// Anything but Play or PlayEnd clears it. In PlayEnd only a shuriken already flying or
		// knocked away (state 3 or above) is kept.
		if(ConstVariable.CV.systemState != SystemState.Play && ConstVariable.CV.systemState != SystemState.PlayEnd)
		{
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		if( stateIndex < 3 && ConstVariable.CV.systemState == SystemState.PlayEnd )
		{
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		timer += Time.deltaTime;
		if(stateIndex == 0)
		{
			// Aims 0.13 above the player. The 0.01 dead zone stops it jittering once aligned.
			dir = RunnerPlayer.RP.trans.position.y + 0.13f - trans.position.y;
			if(Mathf.Abs(dir)>0.01f)
			{
				trans.Translate(Vector3.up * Time.deltaTime * Mathf.Sign(dir) * state0VSpeed);
			}

			// State 1 has no Update branch; the Warning2 callback moves it on to state 3.
			if(timer > 2.5f)
			{
				timer = 0f;
				stateIndex++;
				anim.Play("Shuriken_Warning2");
				anim.animationCompleteDelegate = Warning2CompleteDelegate;
				SoundManager.SM.ShurikenBeep.Play();
			}
		}
		else if(stateIndex == 3)
		{
			trans.Translate( Vector3.left * Time.deltaTime * (ConstVariable.CV.RunningSpeed + plusHSpeed), Space.World );
			if(trans.position.x < -ConstVariable.halfWidth - 0.2f)
			{
				AsRotate.Stop();
				PoolManager.Pools["Pool"].Despawn(trans);
			}
		}
		else if(stateIndex == 4)
		{
			// Bounds for a knocked-away shuriken: x beyond ±(halfWidth + 0.2) or y outside -0.5 to
			// 2.5.
			if(trans.position.x < -ConstVariable.halfWidth - 0.2f || trans.position.x > ConstVariable.halfWidth + 0.2f
				|| trans.position.y < -0.5f || trans.position.y > 2.5f)
			{
				PoolManager.Pools["Pool"].Despawn(trans);
				return;
			}
			trans.Translate(vecHit * Time.deltaTime, Space.World);
			// Green and blue climb from 0.2 at 3 per second, so the red tint returns to white in
			// about 0.27 s.
			if(anim.color.g < 1f)
			{
				colorTemp.g += Time.deltaTime * 3f;
				colorTemp.b += Time.deltaTime * 3f;
				anim.color = colorTemp;
			}
		}
	}
	
	private void HitOutCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		PoolManager.Pools["Pool"].Despawn(trans);
	}
	
	private void Warning2CompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		// Rotation is identity here, so the local move is 1.5 to the right before the shuriken
		// leaves the camera.
		trans.Translate( Vector3.right * 1.5f );
		trans.parent = null;
		anim.Play("Shuriken_Rotate");
		AsRotate.Play();
		stateIndex = 3;
	}
	public void SetHit(Transform transAttackTrigger)
	{
		// During the warnings a hit removes it with no score or effects.
		if(stateIndex < 3)
		{
			collider.enabled = false;
			colAttacked.enabled = false;
			PoolManager.Pools["Pool"].Despawn(trans);
		}
		else
		{
			trans.localScale = Vector3.one * 0.9f;
			stateIndex = 4;
			collider.enabled = false;
			colAttacked.enabled = false;
			timer = 0f;
			// Flies directly away from the sphere's centre at 5 units per second, with its local x
			// axis turned along that path.
			vecHit = (trans.position - transAttackTrigger.position).normalized * 5f;
			trans.right = vecHit;
			colorTemp.r = 1f;
			colorTemp.g = 0.2f;
			colorTemp.b = 0.2f;
			anim.color = colorTemp;

			PoolManager.Pools["Effect"].Spawn(Effect_HitOutShuriken, trans.position, Quaternion.identity);
			
			ObjectSpawner.OS.SpawnEffectBlade(trans.position);
			AsRotate.Stop();
			AsHitOut.clip = ClipsHitOut[0];
			AsHitOut.Play();
			if(RunnerPlayer.RP.isComboOn)
			{
				ConstVariable.CV.AddComboNum();
			}
			// The value AddScore returns for 50 points becomes the popup's number, shown 0.2 up
			// and 0.01 toward -z.
			ObjectSpawner.OS.SpawnEffectPlusScore(trans.position + Vector3.forward * -0.01f + Vector3.up * 0.2f, ConstVariable.CV.AddScore(50f));
		}
	}
}

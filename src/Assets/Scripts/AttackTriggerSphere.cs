/*
 * Acts as the player's attack area: a singleton sphere trigger whose scale is animated, and which
 * acts on enemy-layer colliders only while triggerState is 1. SetTriggerOn arms it at 0, and
 * FixedUpdate raises that to 1 on the next physics step, after which the trigger callbacks hit
 * shurikens, scarecrows and pots. Update runs either the bloody burst started by SetBloodyEffectOn
 * (bloodyEffectIndex 1→2→3→0: shrink to zero, white flash and camera quake, expand to 6.7, reset)
 * or the normal swing pulse (stateIndex 1 shrinks to scaleMin, 2 grows back to scaleMax).
 * SetBloodyOff restores the normal size.
 */
using UnityEngine;

public class AttackTriggerSphere : MonoBehaviour {

    public static AttackTriggerSphere st;

    SphereCollider col;

    LayerMask enemyLayer;

    Transform trans;

	tk2dAnimatedSprite anim;

	private Vector3 tempVector = Vector3.zero;
	/// <summary>
	/// -1 idle, 0 armed this physics step, 1 live. OnTriggerEnter and OnTriggerStay act only at 1.
	/// </summary>
	int triggerState = -1;

    int stateIndex;


	float scaleNormal = 1.15f;
    float scaleMin;
    float scaleMax = 1.0f;
	float scale = 1f;
    

    float scaleChangeTime = 1f;
    float scaleChangeSpeed = 7.8f;

    float timer;

    private bool flagOneShotTrigger;
    private bool flagOneShotQuake;

    public Transform Prefab_EffectBlade;
    public Transform Prefab_EffectBlack;
    public Transform Prefab_EffectPlusScore;
    
    public EffectBorder scriptEffectBorder;
    
    public Transform[] transLandSpriteRoots;
    Transform transTemp;
    
    [HideInInspector]
    public int bloodyEffectIndex;

    public Color bloodyColor;

	/// <summary>
	/// -1 idle, 0 after a swing, 1 after the next physics step, 2 when a hit lands. Update moves 1
	/// to 3 and 2 to 4, and either of those returns to -1 on the following unskipped frame.
	/// </summary>
	int quakeVar = -1;
	float quakeDistance = 0.009375f;
	float quakeRateOnEnemyHit = 4f;

    Color colorTemp = Color.white;

    void Awake()
    {
        st = this;
    }
	// Use this for initialization
	void Start () {
		trans = transform;
		anim = GetComponent<tk2dAnimatedSprite>();
		col = (SphereCollider)collider;
		enemyLayer = LayerMask.NameToLayer("Enemy");
		
		// With scaleNormal 1.15 the sphere rests at 1.15 and the pulse dips to scaleMin = 1.15 *
		// 0.6 = 0.69.
		scaleMax = scaleNormal;
		tempVector.Set(scaleMax, scaleMax, scaleMax);
		trans.localScale = tempVector;
		scaleMin = scaleMax * 0.6f;

	}
	void FixedUpdate()
	{
		// A normal swing stays live for one physics step and then drops back to -1. During a
		// bloody burst (bloodyEffectIndex not 0) it stays live until the burst finishes.
		if(triggerState == 0)
		{
			triggerState++;
		}
		else if(triggerState == 1)
		{
		    if(bloodyEffectIndex == 0)
			{
		        triggerState = -1;
			}
		}

		
		if(quakeVar == 0)
		{
			quakeVar = 1;
		}
	}
    public void SetBloodyEffectOn()
    {
		bloodyEffectIndex = 1;
		triggerState = 1;
	    // Raises the rest size to 1.3; the burst's end and the pulse's growth phase both return to
	    // scaleMax. SetBloodyOff sets it back to 1.15.
	    scaleMax = 1.3f;
    }

	public void SetBloodyOff()
	{
		scaleMax = scaleNormal;
		scale = scaleMax;
		tempVector.Set(scale, scale, scale);
		trans.localScale = tempVector;
	}
	
	public void SetStartUp()
	{
		// Grows from zero at 1.56 per second through case 2, taking about 0.74 s to reach 1.15.
		stateIndex = 2;
		scaleChangeSpeed = 1.56f;
		scale = 0f;
		tempVector.Set(scale, scale, scale);
		trans.localScale = tempVector;
	}
	// Update is called once per frame
	void Update () {
		// On a skipped frame the quake steps and every scale animation pause.
		if(ConstVariable.CV.isThisFrameSkip)
        {
            return;
        }
		
		if(quakeVar > 0)
		{
			if(quakeVar == 1)
			{
				quakeVar += 2;
			}
			else if(quakeVar == 2)
			{
				quakeVar+= 2;
			}
			else if(quakeVar == 3)
			{
				quakeVar = -1;
			}
			else if(quakeVar == 4)
			{
				quakeVar = -1;
			}
		}
		
        if(bloodyEffectIndex == 1)      //퍼지는 이펙트~
        {
            anim.color = bloodyColor;
            // The burst shrinks from whatever size the sphere has at that moment.
            scale = trans.localScale.x;
            bloodyEffectIndex ++;
        }
        else if(bloodyEffectIndex == 2)     //꺼지기 전까지 계속 진행~
        {
            // At 7.8 per second a sphere at 1.3 reaches zero in about 0.17 s.
            scale -= Time.deltaTime * 7.8f;
            if(scale <= 0f)
            {
                scale = 0f;
                bloodyEffectIndex ++;

                WhiteScreenEffect.st.SetEffectOn();
				CameraQuake.CQ.SetQuakeOn(0.008f, 0.25f);
                
            }
            tempVector.Set(scale, scale, scale);
            trans.localScale = tempVector;
        }
        else if(bloodyEffectIndex == 3)     //단계3은 아직 꺼진상태~
        {
            // At 15.6 per second, growing from zero to 6.7 takes about 0.43 s. Setting
            // bloodyEffectIndex back to 0 also lets FixedUpdate disarm the trigger.
            scale += Time.deltaTime * 15.6f;
            tempVector.Set(scale, scale, scale);
            trans.localScale = tempVector;
            if(scale >= 6.7f)
            {
                bloodyEffectIndex = 0;
                scale = scaleMax;
                tempVector.Set(scale, scale, scale);
                trans.localScale = tempVector;
            }
        }
        else
        {
            
            // Drains the red channel by 5 per second until it reaches zero, including the pure red
            // set on a hit.
            if(anim.color.r > 0f)
		    {
		        colorTemp = anim.color;
		        colorTemp.r -= Time.deltaTime * 5f;
		        anim.color = colorTemp;
		    }
    
            if(stateIndex != 0)
            {
                timer += Time.deltaTime;
            }
		    
            switch(stateIndex)
            {
                case 0:
                    break;
                case 1:
					scale -= Time.deltaTime * scaleChangeSpeed;
					// From 1.15 at 7.8 per second the shrink reaches 0.69 in about 0.06 s. The
					// regrowth speed is then chosen by mode, so at 0.78 the return to 1.15 takes
					// about 0.59 s.
					if(scale <= scaleMin)
                    {
						scale = scaleMin;
                        stateIndex++;
						if(RunnerPlayer.RP.isBloodyMode)
						{
							scaleChangeSpeed = 1.56f;
						}
						else
						{
							scaleChangeSpeed = 0.78f;
						}
                    }
					tempVector.Set(scale, scale, scale);
					trans.localScale = tempVector;
                    break;
                case 2:
                    scale += Time.deltaTime * scaleChangeSpeed;
                    if(scale >= scaleMax)
                    {
						scale = scaleMax;
                        stateIndex = 0;
						scaleChangeSpeed = 7.8f;
                    }
					tempVector.Set(scale, scale, scale);
					trans.localScale = tempVector;
                    break;
            }
        }
	}


	void OnTriggerEnter(Collider other) {	
		if(triggerState == 1)
		{
			CheckTrigger(other);
		}
	}
    void OnTriggerStay(Collider other) {
		if(triggerState == 1)
		{
			CheckTrigger(other);
		}
    }

    public void SetTriggerOn()
    {
        // Ignored while a burst is waiting to start, so a swing cannot overwrite the burst
        // sequence.
        if(bloodyEffectIndex == 1)
        {
            return;
        }
		triggerState = 0;
		stateIndex = 1;
        timer = 0f;
		scaleChangeTime = 0.2f;

		// Starts the shrink from the current size, so a swing that comes mid-regrowth continues
		// from there.
		scale = trans.localScale.x;
		scaleChangeSpeed = 7.8f;

		quakeVar = 0;
		
		SoundManager.SM.PlayRandomSlash();
    }

	/// <summary>
	/// Only enemy-layer colliders count. The tag picks the receiver: shuriken and scarecrow
	/// colliders reach their script through the parent, and a pot through its own object.
	/// </summary>
	void CheckTrigger( Collider other )
	{
		if(other.gameObject.layer == enemyLayer)
		{
			if(bloodyEffectIndex == 1)
			{
				quakeVar = 2;
			}
			if(quakeVar == 1)
			{
				quakeVar = 2;
				anim.color = Color.red;
			}

			// Bloody mode adds a small camera quake and a red border flash; otherwise the border
			// flashes white.
			if(RunnerPlayer.RP.isBloodyMode)
			{
				CameraQuake.CQ.SetQuakeOn(0.004f, 0.2f);
				EffectBorder.EB.SetRedEffectOn();
			}
			else
			{
				EffectBorder.EB.SetEffectOn();
			}
			
			if(other.tag == "Shuriken")
			{
				other.transform.parent.GetComponent<Shuriken>().SetHit(trans);
			}
			else if(other.tag == "EnemyScarecrow")
			{
				other.transform.parent.GetComponent<EnemyScarecrow>().SetDie(1);
			}
			else if(other.tag == "Pot")
			{
				other.GetComponent<Pot>().SetBreaked();
			}
		}
	}
}

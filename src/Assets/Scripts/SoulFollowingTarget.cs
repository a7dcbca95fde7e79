/*
 * Flies a pooled soul pickup out and homes it in on the player. Its local up points away from
 * travel, so every move is a Translate along local down. State 0 picks a random in-plane heading
 * and turn direction. State 1 flies straight 0.5 to 1.5 units, then turns at 720 to 2160 degrees
 * per second until it faces within 30 degrees of a point 0.1 above the player or 1 s passes. State
 * 2 re-aims each frame until it passes the target, then charges blood, plays the sound and hides;
 * state 3 despawns after the sound. The player's death despawns it at once.
 */
using UnityEngine;

public class SoulFollowingTarget : MonoBehaviour {

    private Transform trans;
    Vector3 direction = Vector3.zero;
    
    public AudioSource GetSoul;

    private int stateIndex;
    private float timer;
    private float speed = 4f;
    private float distanceMoved;
    private float distanceToMove;
    private float rotateAngle;
    private float curRotatedAngle;
    float turningSign = 1f;
    float rotateSpeed;

    int turningNum;

    void Awake()
    {
        trans = transform;
    }
	// Use this for initialization
	void Start () {
	
	}
    void OnSpawned()
    {
        stateIndex = 0;
        timer = 0f;
        // The previous pickup left the renderer hidden, so it is re-enabled here.
        renderer.enabled = true;
    }
	// Update is called once per frame
	void Update () {
        if(RunnerPlayer.RP.playerState == RunnerPlayer.PlayerState.Die)
        {
            PoolManager.Pools["Effect"].Despawn(trans);
            return;
        }
		if(ConstVariable.CV.isThisFrameSkip)
        {
            return;
        }
        timer += Time.deltaTime;
        switch(stateIndex)
        {
            case 0:
                // Any positive frame time passes this check, so state 0 lasts one unskipped frame.
                if(timer > 0f)
                {
                    stateIndex++;
                    timer = 0f;
                    direction = Random.onUnitSphere.normalized;
                    // Only the x and y of the random direction are kept, so the heading lies in
                    // the screen plane.
                    direction.Set(-direction.x, -direction.y, 0f);
                    trans.up = direction;
                    // The sign of the 2D cross product of the travel direction (-up) with the
                    // player's world position selects which way state 1's Rotate turns.
                    if(RunnerPlayer.RP.trans.position.y * -trans.up.x - RunnerPlayer.RP.trans.position.x * -trans.up.y >= 0f)
                    {
                        turningSign = 1f;
                    }
                    else
                    {
                        turningSign = -1f;
                    }

                    distanceMoved = 0f;
                    distanceToMove = Random.Range(0.5f, 1.5f);
                    
                    rotateSpeed = Random.Range(720f, 2160f);
                }
                break;
            case 1:
                if(distanceMoved >= distanceToMove)
                {
                    trans.Rotate(Vector3.forward, turningSign * Time.deltaTime * rotateSpeed);
                    // -trans.up is the travel direction. The 1 s limit ends turning even if the
                    // angle never drops under 30 degrees.
                    if(Vector3.Angle(-trans.up, RunnerPlayer.RP.trans.position + Vector3.up * 0.1f - trans.position) < 30f || timer > 1f)
                    {
                        stateIndex++;
                        trans.up = trans.position - (RunnerPlayer.RP.trans.position + Vector3.up * 0.1f);
                    }
                }
                trans.Translate( Vector3.down * Time.deltaTime * speed);
                distanceMoved += Time.deltaTime * speed;
                break;
            case 2:
                trans.up = trans.position - (RunnerPlayer.RP.trans.position + Vector3.up * 0.1f);
                trans.Translate(Vector3.down * Time.deltaTime * speed );
                // After re-aiming and moving, an angle over 90 degrees means the soul stepped past
                // the target point this frame.
                if(Vector3.Angle(trans.up, trans.position - (RunnerPlayer.RP.trans.position + Vector3.up * 0.1f)) > 90f)
                {
                    RunnerPlayer.RP.ChargeBlood();
                    GetSoul.Play();
                    renderer.enabled = false;
                    stateIndex++;
                }
                break;
            case 3:
                // Keeps the hidden object alive until the pickup sound finishes, then despawns it
                // once; stateIndex 4 does nothing.
                if(GetSoul.isPlaying == false)
                {
                    PoolManager.Pools["Effect"].Despawn(trans);
                    stateIndex++;
                }
                break;
        }
	}
}

/*
 * Scrolls a pooled background decoration left at running speed times relativeSpeed plus AbsSpeed,
 * returning it to the "BG" pool once it passes a threshold left of -halfWidth. Each spawn plays a
 * randomly numbered clip.
 */
using UnityEngine;

public class BgAnimatedObject : MonoBehaviour {

    Transform trans;

    tk2dAnimatedSprite anim;

    public string AnimNamePrefix;
    public int MinIndex;
    public int MaxIndex;

    public float AbsSpeed;

    public float OffsetX = 0.4f;

    Vector3 vecTemp = Vector3.one;

    public float relativeSpeed = 1f;

    void Awake()
    {
        trans = transform;
        anim = GetComponent<tk2dAnimatedSprite>();
        
    }
	// Use this for initialization
	void Start () {
        // Turns the margin into an x threshold: with the default 0.4 it despawns at x < -halfWidth
        // - 0.4.
        OffsetX = -ConstVariable.halfWidth - OffsetX;
	}
	
	// Update is called once per frame
	void Update () {
        trans.Translate( Vector3.left * Time.deltaTime * (ConstVariable.CV.RunningSpeed * relativeSpeed + AbsSpeed), Space.World );
        if(trans.position.x < OffsetX)
        {
            PoolManager.Pools["BG"].Despawn(trans);
        }
	}
    
    public void OnSpawned()
    {
        // The integer Random.Range excludes its upper bound, hence the +1. With MinIndex 1 and
        // MaxIndex 3 it plays AnimNamePrefix + 1, 2 or 3.
        int index = Random.Range(MinIndex, MaxIndex + 1);
        anim.Play(AnimNamePrefix + index);
    }
}

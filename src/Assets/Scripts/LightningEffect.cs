/*
 * Plays a pooled lightning animation once and then despawns it to "Pool". Update despawns it early
 * once it passes x < -halfWidth - 0.3 or y < -1. Both paths clear the parent first.
 */
using UnityEngine;

public class LightningEffect : MonoBehaviour {

    Transform trans;

    tk2dAnimatedSprite anim;

    void Awake()
    {
        trans = transform;
        anim = GetComponent<tk2dAnimatedSprite>();
    }
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
		if(trans.position.x < -ConstVariable.halfWidth - 0.3f || trans.position.y < -1f)
        {
            trans.parent = null;
			PoolManager.Pools["Pool"].Despawn(trans);
		}
	}
		
    void OnSpawned()
    {
		anim.Play("Lightning");
		// Registers the callback that despawns the object when the "Lightning" clip completes.
		anim.animationCompleteDelegate = LightningCompleteDelegate;
    }
	
    public void LightningCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        transform.parent = null;
        PoolManager.Pools["Pool"].Despawn(transform);
    }
}

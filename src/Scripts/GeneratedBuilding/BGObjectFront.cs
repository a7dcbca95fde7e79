/*
 * Moves a pooled front background sprite left at 6 units per second, picks one of two sprites on
 * each spawn, and returns it to the "BG" pool once it crosses OffsetX or play stops.
 */
using UnityEngine;

public class BGObjectFront : MonoBehaviour
{
	private Transform trans;
	private tk2dSprite sprite;

	private float OffsetX = -0.3f;
	private Vector3 vecSpeed = new Vector3(-6, 0, 0);

	void Awake()
	{
	        trans = transform;
		sprite = GetComponent<tk2dSprite>();
		// With halfWidth 2, the despawn line becomes -1.7, which is 0.3 inside the left edge.
		OffsetX = -ConstVariable.halfWidth - OffsetX;
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if (ConstVariable.CV.systemState != SystemState.Play)
		{
			PoolManager.Pools ["BG"].Despawn (trans);
			return;
		}
		
		trans.Translate(vecSpeed * Time.deltaTime);
		if (trans.position.x < OffsetX)
		{
			PoolManager.Pools["BG"].Despawn(trans);
		}
	}
	
	void OnSpawned()
	{
		sprite.spriteId = sprite.GetSpriteIdByName("BgFront" + Random.Range(0, 2));
	}
}

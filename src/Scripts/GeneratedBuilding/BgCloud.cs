/*
 * Moves a pooled background sprite left at the running speed times relativeSpeed plus a fixed
 * AbsSpeed, stepping only every updateTime seconds. It returns to the "BG" pool past OffsetX
 * beyond the left edge. Each spawn restarts the step clock and picks a sprite named
 * SpriteNamePrefix plus an index, at a random scale of 1, 1.2 or 1.4.
 */
using UnityEngine;

public class BgCloud : MonoBehaviour
{
	private Transform trans;
	private tk2dSprite sprite;
	
	public int MinIndex;
	public int MaxIndex;
	public static int lastIndex;
	public float AbsSpeed;

	public float OffsetX = 0.4f;
	public string SpriteNamePrefix = string.Empty;

	float lastUpdateTime;
	float realDeltaTime;

	public float relativeSpeed = 1f;
	float updateTime = 0.033f;
	
	Vector3 tempVector = Vector3.one;
	
	// Use this for initialization
	void Awake()
	{
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}
	
	// Use this for initialization
	void Start ()
	{
		// With halfWidth 2 and OffsetX 0.4, the despawn line becomes -2.4.
		OffsetX = -ConstVariable.halfWidth - OffsetX;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time - lastUpdateTime < updateTime)
			return;
		
		realDeltaTime = Time.time - lastUpdateTime; 
		lastUpdateTime = Time.time;
		
		trans.Translate(Vector3.left * realDeltaTime * (ConstVariable.CV.RunningSpeed * relativeSpeed + AbsSpeed), Space.World);
		if (trans.position.x < OffsetX)
		{
			PoolManager.Pools["BG"].Despawn(trans);
		}
	}
	
	void OnSpawned()
	{
		lastUpdateTime = Time.time;
		// MaxIndex + 1 is needed because the int overload of Random.Range excludes its upper
		// bound.
		sprite.spriteId = sprite.GetSpriteIdByName(SpriteNamePrefix + Random.Range(MinIndex, MaxIndex + 1));
		switch(Random.Range(0, 3))
		{
		case 0:
			tempVector.Set(1, 1, 1);
			break;
		case 1:
			tempVector.Set(1.2f, 1.2f, 1.2f);
			break;
		case 2:
			tempVector.Set(1.4f, 1.4f, 1.4f);
			break;
		}
		trans.localScale = tempVector;
	}
}

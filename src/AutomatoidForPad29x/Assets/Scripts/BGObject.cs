/*
 * Scrolls a pooled background sprite left the same way as BgTree and despawns it to "BG" past
 * OffsetX. On each spawn it shows the sprite named SpriteNamePrefix plus a random number from
 * MinIndex to MaxIndex.
 */
using UnityEngine;
using PathologicalGames;

public class BGObject : MonoBehaviour {
	
	Transform trans;
	tk2dSprite sprite;

	public int MinIndex;
	public int MaxIndex;
	public static int lastIndex;
	public float OffsetX = 0.4f;
	public float AbsSpeed;
	public string SpriteNamePrefix = string.Empty;
	

	public float relativeSpeed = 1f;
	
	
	void Awake(){
		trans = transform;
		sprite = GetComponent<tk2dSprite>();
	}
	
	void Start () {
		OffsetX = -ConstVariable.halfWidth - OffsetX;
	}
	
	void Update () {

		trans.Translate(Vector3.left * Time.deltaTime * (ConstVariable.CV.RunningSpeed*relativeSpeed + AbsSpeed), Space.World);
		
		//res resetting
		if(trans.position.x < OffsetX){
			PoolManager.Pools["BG"].Despawn(trans);
		}
		
	}
	
	void OnSpawned(){
		// Passes MaxIndex+1 because integer Random.Range excludes its upper bound.
		sprite.spriteId = sprite.GetSpriteIdByName(SpriteNamePrefix + Random.Range(MinIndex,MaxIndex+1));
	}
}

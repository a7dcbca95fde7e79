/*
 * Builds one rooftop of an endless runner. Two instances leapfrog: each slides left every physics
 * step and, once fully past the left threshold, re-places itself to the right of the other with a
 * random gap, height and width. SetCollider and SetSprite then rebuild the box collider and the
 * pooled half-unit slices from width. The static buildingIndex is shared by both instances, and
 * Init must run with it at 0 and then 1. Some rebuilt roofs are marked to collapse and drop once
 * the player passes them.
 */
using UnityEngine;

/// <summary>
/// 건물 배치 
/// Building Spawn 
/// 스프라이트(건물) 생성, 배치
/// </summary>
public class Building : MonoBehaviour {
	/// <summary>
	/// 건물 하단 Y좌표 경계값
	/// </summary>
	public const float BOTTOM_POSY = -0.6f;
	
	/// <summary>
	/// Left threshold set in Start; Update resets the building once its right end (x + width) goes
	/// below it.
	/// </summary>
	private float resetPosX;
	
	[HideInInspector]
	public Transform trans;
	//////
	public Transform Prefab_Sprite;
	
	private BoxCollider boxcol;

	public RunnerPlayer playerScript;
	
	public Building otherBuildingScript;
	
	public CameraQuake cameraquakeScript;
	
	public Transform transSpritesRoot;
	
	/// <summary>
	/// The building index.
	/// </summary>
	public static int buildingIndex = 0;
	
	/// <summary>
	/// 마지막 건물 리셋 시점 x좌표.
	/// </summary>
	public static float curResetPosX;
	
	/// <summary>
	/// 다음 배경(thema) 변경까지 남은 건물 갯수
	/// </summary>
	public static int themaChangeCountDown;
	
	/// <summary>
	/// thema change temp variable.
	/// 지정거리 이동하기 위한 변수
	/// </summary>
	public static float themaChangeTempVar;
	

	/// <summary>
	/// Pooled slice transforms, one per 0.5 units of width; slices beyond the 20 slots are not
	/// spawned.
	/// </summary>
	private Transform[] transLandsSliced = new Transform[20];
	
	/// <summary>
	/// 건물 stage 이동 중
	/// </summary>
	[HideInInspector]
	public bool isCollapse;
	
	[HideInInspector]
	public Vector3 collapsePos;
	[HideInInspector]
	public Vector3 collapseScale;
	
	private bool isCollapsing;
	private float collapseStartVel = 0.25f;
	/// <summary>
	/// Fall speed in units per second, restarted at collapseStartVel on each fall and grown by
	/// collapseAcc per second.
	/// </summary>
	private float collapseVel;
	private float collapseAcc = 0.125f;
	
	public float leftGap;
	
	public float width;
	
	private Vector3 vecMoveLeft = Vector3.one;
	
	private Vector3 tempVector = Vector3.zero;
	
	private Vector3 otherPos = Vector3.zero;

	public static float colliderOffsetY = 0f;
	
	private int spriteIndex;
	
	private bool isMeteor;
	private bool isEndOfThema;
	public static int shortWidthCount = 0;
	
	
	
	private void Start(){
		Texture texTemp = Prefab_Sprite.renderer.material.mainTexture;
		
		resetPosX = -ConstVariable.halfWidth - 0.35f;
		
		trans = transform;
		
		boxcol = (BoxCollider)collider;
		
		Init();
		
		// Per-step displacement; FixedUpdate multiplies it by RunningSpeed, so the building moves
		// left RunningSpeed units per second and stands still when that is 0.
		vecMoveLeft.Set(-Time.fixedDeltaTime, 0f, 0f);
	}
	
	private void FixedUpdate(){
		trans.Translate(vecMoveLeft * ConstVariable.CV.RunningSpeed);
	}
	
	/// <summary>
	/// Init this building 
	/// </summary>
	public void Init(){
		themaChangeCountDown = 0;
		themaChangeTempVar =0.0f;
		
		isCollapsing = false;
		isCollapse = false;
		isMeteor = false;
		isEndOfThema = false;
		
		ClearSprite();
		
		// Index 0 gives a 6-unit roof at x = -halfWidth, and index 1 gives a 4-unit roof 0.4 past
		// its right end; any other index only clears flags and sprites.
		if(buildingIndex == 0){
			++buildingIndex;
			
			width = 6f;
			
			//start position
			tempVector.Set(-ConstVariable.halfWidth, 0.2f+colliderOffsetY, 0f);
			trans.position = tempVector;
			
			isCollapse = false;
			
			SetSprite();
			SetCollider();
			
			ObjectSpawner.OS.SpawnPot(trans, width);
		}
		else if(buildingIndex == 1){
			++buildingIndex;
			
			width = 4f;
			tempVector.x = otherBuildingScript.trans.position.x + otherBuildingScript.width + 0.4f;
			tempVector.y = 0.1f;
			tempVector.z = trans.position.z;
			
			trans.position = tempVector;
			
			SetSprite();
			SetCollider();
			
			ObjectSpawner.OS.SpawnPot(trans, width);
		}
	}
	
	private void Update(){
		if(trans.position.x + width < resetPosX)
			Reset();
		
		if(isCollapse){
			if(isCollapsing){
				trans.Translate(Vector3.down * Time.deltaTime * collapseVel);
				collapseVel += collapseAcc*Time.deltaTime;
				
				if(trans.position.y < BOTTOM_POSY)
					isCollapsing = false;
			}
			
			if(!isCollapsing){
				// A marked roof starts falling once the player's x passes its left x, and only
				// while it is still above BOTTOM_POSY, so it falls once per placement.
				if(playerScript.trans.position.x > trans.position.x){
					if(trans.position.y > BOTTOM_POSY){
						isCollapsing = true;
						collapseVel = collapseStartVel;
						
						// The quake lasts as long as it takes to scroll over the roof plus 1.5
						// gaps: width 4, gap 0.6 and speed 1.8 give 4.9 / 1.8, about 2.7 s.
						cameraquakeScript.SetQuakeOn(0.0056f, (width+leftGap*1.5f)/ConstVariable.CV.RunningSpeed);
					}
				}
			}
		}
	}
	
	public void SetCollapsingByMeteor(){
		// Sets the fall flag and the start speed; Update moves the roof down only while isCollapse
		// is also set.
		isCollapsing = true;
		collapseVel = collapseStartVel;
		
		// Quake length grows from 1.2 to 1.6 s as width goes from 1.5 to 6, so width 3.75 gives
		// 1.4 s.
		cameraquakeScript.SetQuakeOn(0.0056f, Mathf.Lerp(1.2f, 1.6f, Mathf.InverseLerp(1.5f, 6f, width)));
	}
	
	public void SetCollapsingByPlayer(){
		isCollapsing = true;
		collapseVel = collapseStartVel;
		
		cameraquakeScript.SetQuakeOn(0.0056f, Mathf.Lerp(1.2f, 1.6f, Mathf.InverseLerp(1.5f, 6f, width)));
	}
	
	private void Reset(){
		isCollapsing = false;
		isCollapse = false;
		isMeteor = false;
		
		ClearSprite();
		
		// Every third index gets a 30% chance to be marked for collapse.
		if( buildingIndex%3==0 &&
			Random.value <= 0.3f )
			isCollapse = true;
		
		
		++buildingIndex;
		
		//////////////////////
		//
		if(!otherBuildingScript.isCollapse && !otherBuildingScript.isMeteor)
			otherPos = otherBuildingScript.trans.position;
		else{
			//half of last width, clamped to the height above the collider offset
			float tempY = otherBuildingScript.width * 0.5f;
			// A fallen or meteor-hit neighbour is measured half its width lower, kept 0.1 above
			// colliderOffsetY: width 4 at y 0.5 with offset 0 gives 0.1.
			if(tempY > otherBuildingScript.trans.position.y 
				- Building.colliderOffsetY - 0.1f)
				tempY = otherBuildingScript.trans.position.y 
					- Building.colliderOffsetY - 0.1f;
			
			otherPos.Set(otherBuildingScript.trans.position.x,
							otherBuildingScript.trans.position.y - tempY,
							otherBuildingScript.trans.position.z);
		}
				
		otherPos.y -= Building.colliderOffsetY;
		
		//////////////////////////
		//leftGap(curPos)
		
		float runSpeed = ConstVariable.CV.RunningSpeed * 0.45f;
		
		float MIN = runSpeed*0.4f;
		
		if(MIN < 0.5f)
			MIN = 0.5f;
		
		if(ConstVariable.CV.displacement >= 3000f)
			runSpeed *= 1.25f;
		
		float random = Random.value;
		
		// The gap lies between MIN and the scaled speed and is truncated to tenths: speed 1.8 and
		// random 0.5 give 0.5 + 0.5 × 0.31 = 0.655, so 0.6.
		float gap = (int)((MIN + random*(runSpeed-MIN))*10) * 0.1f;

		
		float width_ = 3.2f - gap;
		if(width_ < 2f)
			width_ = 2f;
		
		float widthLimit = width_*2f;
		
		float upLimit = 1.1f - otherPos.y;
		
		float downLimit = 0.6f*playerScript.jumpLimit * 2.8571f;
		
		if(ConstVariable.CV.displacement < 1000f){
			downLimit *= 1.5f;
		} else {
			downLimit *= 2.5f;
		}
		
		if(upLimit > downLimit)
			upLimit = downLimit;
		
		if( upLimit > 0f)
			upLimit = Mathf.Ceil(upLimit*(1f - random)*10) * 0.1f;
		
		
		float posLimit = otherPos.y - 0.1f;
		if(posLimit > 1f)
			posLimit = 1f;
		
		posLimit = Random.value * posLimit;
		
		float posY = (int)((posLimit - upLimit)*10) * 0.1f;
		
		// A zero step becomes -0.1, so the new roof never sits at exactly the neighbour's height.
		if(posY == 0f)
			posY -= 0.1f;
		
		tempVector.y = otherPos.y - posY + colliderOffsetY;
		
		
		//////////////////////////
		//width

		if(ConstVariable.CV.displacement < 1000f){
			width = Random.Range(3f, 4f);
		} else {
			if(ConstVariable.CV.displacement > 5000f && buildingIndex%2==0){
				width = Random.Range(2f, 4f);
			} else {
				width = Random.Range(2f, 5.5f);
			}
		}
		
		// Rounds width down to a multiple of 0.5, so 3.7 becomes 3.5, matching the slice size in
		// SetSprite.
		width = (int)(width*2f)*0.5f;
		
		//////////////////////////
		//x position
		tempVector.x = otherPos.x + otherBuildingScript.width + gap;
		// The new roof never starts left of x = halfWidth.
		if(tempVector.x < ConstVariable.halfWidth)
			tempVector.x = ConstVariable.halfWidth;
		
		tempVector.z = trans.position.z;
		
		trans.position = tempVector;
		
		/////////////////////
		///leftGap for stage movement
		///
		leftGap = gap;
		
		//
		curResetPosX = trans.position.x;
		
		//init temp values
		tempVector = Vector3.zero;
		
		//spawn collider
		SetCollider();
		
		if(!isEndOfThema){
			///////////////////////////////
			///determine cullapse
			/////////////// 
			if(isCollapse)
			{
				// The collapse is dropped when width over height exceeds 3.5 × RunningSpeed;
				// undoing the index step gives the same multiple of 3 another roll on the next
				// reset.
				if(	width / trans.position.y >
					ConstVariable.CV.RunningSpeed * 3.5f)
				{
					isCollapse = false;
					--buildingIndex;
				}
			}
			
			///SpawnEnemy..
			if(!isCollapse)
				ObjectSpawner.OS.SpawnEnemy(trans, width);
		}
		
		// Pots spawn on every placed roof; enemies spawn only on roofs that are not marked to
		// collapse and not at a theme end.
		ObjectSpawner.OS.SpawnPot(trans, width);

		SetSprite();
	}
	
	private void SetCollider(){
		// The box spans width - 0.25 by 1.6 and is centred 0.8 below the origin, so its top sits
		// at the building's y.
		tempVector.Set(width/2f, -0.8f, 0f);
		//Collider Position setting
		boxcol.center = tempVector;
		
		tempVector.Set(width - 0.25f, 1.6f, 0.2f);
		boxcol.size = tempVector;
	}
	
	private void SetSprite(){
		{
			int w = (int)(width*2f);
			
			for(int i=0;i<w;++i){
				if(i >= transLandsSliced.Length)
					break;
				
				// End slices sit 0.01 toward negative z so they draw over the middle slices next
				// to them.
				if(i == 0 || i == w-1){
					tempVector = trans.position + Vector3.right * (i * 0.5f) - Vector3.forward * 0.01f;
				}
				else{
					tempVector = trans.position + Vector3.right * (i * 0.5f);
				}
				
				transLandsSliced[i] = PoolManager.Pools["Land"].Spawn( Prefab_Sprite, 
						tempVector, Quaternion.identity);
				
				transLandsSliced[i].parent = transSpritesRoot;
				
				tk2dSprite sprite = transLandsSliced[i].GetComponent<tk2dSprite>();
				
				if(i == 0){
					sprite.spriteId = sprite.GetSpriteIdByName("LandLeft_0");
				}
				else if(i == w-1){
					sprite.spriteId = sprite.GetSpriteIdByName("LandRight_0");
				}
				else{
					sprite.spriteId = sprite.GetSpriteIdByName("LandMiddle_"+Random.Range(0, 4));
				}
			}
			
		}
	}
	
	private void ClearSprite(){
	
		// Nulling each slot makes a repeated call harmless and lets SetSprite refill the array
		// from index 0.
		for(int i=0;i<transLandsSliced.Length;++i){
			if(transLandsSliced[i] != null){
				PoolManager.Pools["Land"].Despawn(transLandsSliced[i]);
				
				transLandsSliced[i] = null;
			}
		}
	}
}

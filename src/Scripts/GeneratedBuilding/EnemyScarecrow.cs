/*
 * Runs a pooled scarecrow enemy that stays hidden until the player nears, then either jumps out or
 * appears and falls. It lands on Land colliders and rides whatever it lands on. OnSpawned picks
 * pattern 1 (60%) or 9 and a reveal distance set by enemyColorIndex. Update then handles the death
 * fade, off-screen despawn, the reveal, ground raycasts and clamped gravity, in that order.
 * PlayAnim ties clips to callbacks, so Land returns to Idle and In hands over to Fall. Each
 * despawn goes through EnemyDespawn, which unparents it and returns it to the "Pool" pool.
 */
using UnityEngine;

public class EnemyScarecrow : MonoBehaviour
{
	private Transform trans;
	public Transform Center;
	
   public tk2dAnimatedSprite animEnemy;
    public Transform RayToGround1;
    public Transform RayToGround2;
   
	public Transform Prefab_EffectSurprise;
	public Transform Prefab_BurningSoul;
	public Transform Prefab_SoundSlashEnemy;
	public Transform[] Prefab_DiePieces;
	
	public Collider colAttacked;
	private Collider colAttack;
	public int enemyColorIndex; // 0:blue, 1:red
	
    private float playerPosX;

	private LayerMask layerMask;
	private RaycastHit hit;
	private float GroundedPosY;
	private Transform groundedTransform;
	
	private float MaxFallVelocityY = 2.25f;
	private float AccelerationY = 7.5f;
	private float curVelY;
	
	private int spawnedPatternIndex = 0;
	private float randPosX;
	private float randPosXsurprise;
	
	private float curVelX = 0.5f;
	private float JumpVelocityY = 2.25f;
	private Vector3 tempVector = Vector3.zero;
	private Vector3 groundedPos = Vector3.zero;
	
	private bool isOutOfCamera = false;
	private Color colorTemp = Color.white;
	
	private Component[] tempComp;
	private float timerDead = 0;
	private float colorChangeSpeed = 3;
	
	private float randDie;

	private EnemyState enemyState = EnemyState.Idle;
	
	void Awake()
	{
		trans = transform;
		colAttack = collider;
	}
	
	void Start ()
	{
		playerPosX = - ConstVariable.halfWidth * 2 / 3;
		layerMask = 1 << LayerMask.NameToLayer("Land");
	}

	public void OnSpawned()
	{
		isOutOfCamera = false;
		enemyState = EnemyState.Spawned;
		curVelY = 0;
		
		if (Random.value < 0.6f)
		{
			spawnedPatternIndex = 1;
		}
		else
		{
			spawnedPatternIndex = 9;
		}
		
		if (spawnedPatternIndex == 0)
		{
			animEnemy.color = Color.clear;
			colAttack.enabled = false;
			colAttacked.enabled = false;
			curVelX = 0;
			trans.right = Vector3.left;
		}
		else
		{
			animEnemy.color = Color.clear;
			randPosX = Random.Range(1f, 1.5f);
			colAttack.enabled = false;
			colAttacked.enabled = false;
			trans.right = Vector3.left;
			curVelX = 0;

			// Index 1 reveals 2.0 to 2.3 units ahead of the player and index 0 reveals 2.5 to 3. A
			// reveal under 2.5 also shortens the pattern 1 jump.
			if (enemyColorIndex == 1)
			{
				randPosXsurprise = Random.Range(2.0f,2.3f);
			}
			else if (enemyColorIndex == 0)
			{
				randPosXsurprise = Random.Range(2.5f,3f);
			}
			else
			{
				randPosXsurprise = Random.Range(2f,3f);
			}
			
			if (spawnedPatternIndex == 2)
			{
				// The offset uses the fall time from one unit above the camera, sqrt(2h/a). For
				// example, h = 1.875 and a = 7.5 gives about 0.71 seconds of running.
				trans.Translate(Vector3.left * ConstVariable.CV.RunningSpeed * Mathf.Sqrt(2 * (Camera.mainCamera.transform.position.y + 1f - trans.position.y) / AccelerationY), Space.World);
			}
			else if (spawnedPatternIndex == 3)
			{
				trans.Translate(Vector3.left * ConstVariable.CV.RunningSpeed * 1.0f, Space.World);
			}

		}
		PlayAnim("Idle");
	}
	
	void EnemyDespawn()
	{
		trans.parent = null;
		PoolManager.Pools["Pool"].Despawn(trans);
	}
	// Update is called once per frame
	void Update ()
	{
		if (enemyState == EnemyState.Die)
		{
			// A dead scarecrow slides right for 0.3 seconds and fades its alpha at 3 per second
			// after 0.2 seconds. Its red tint lightens again: g and b go from 0.2 to 1 in about
			// 0.27 seconds.
			timerDead += Time.deltaTime;
			if (timerDead < 0.3f)
			{
				trans.Translate(Vector3.right * Time.deltaTime * 1, Space.World);
			}
			if (timerDead > 0.2f)
			{
				if (animEnemy.color.a > 0)
				{
					colorTemp = animEnemy.color;
					colorTemp.a -= Time.deltaTime * 3;
					animEnemy.color = colorTemp;
				}
			}
			
			if (timerDead > 1f)
			{
				EnemyDespawn();
				return;
			}
			
			colorTemp = animEnemy.color;
			colorTemp.g += Time.deltaTime * colorChangeSpeed;
			colorTemp.b += Time.deltaTime * colorChangeSpeed;
			animEnemy.color = colorTemp;
		}
		if (trans.position.x < -ConstVariable.halfWidth)
		{
			isOutOfCamera = true;
		}
		
		if (isOutOfCamera)
		{
			if (trans.position.x > ConstVariable.halfWidth)
			{
				EnemyDespawn();
			}
		}
		
		// Beyond 0.3 past the left edge or below y = -1 it despawns, and the return stops the rest
		// of the frame from running on the pooled object.
		if (trans.position.x < -ConstVariable.halfWidth - 0.3f || trans.position.y < -1)
		{
			EnemyDespawn();
			return;
		}
		
		if (enemyState == EnemyState.Idle)
		{
			if (spawnedPatternIndex == 0)
			{
				if (trans.position.x < ConstVariable.halfWidth + 0.1f)
				{
					enemyState = EnemyState.Idle;
					animEnemy.color = Color.white;
					colAttack.enabled = true;
					colAttacked.enabled = true;
					PlayAnim("Idle");
				}
				else
				{
					return;
				}
			}
			else if (spawnedPatternIndex == 1 || spawnedPatternIndex == 9)
			{
				// After the reveal, 60% of scarecrows jump: pattern 1 at 2.0 to 4.5, scaled by 0.7
				// for near reveals (so a roll of 3.0 gives 2.1), and pattern 9 at 1 with the
				// second surprise clip. The rest rise up to 1.3 and fall with the In clip.
				if (trans.position.x < RunnerPlayer.RP.trans.position.x + randPosXsurprise)
				{
					animEnemy.color = Color.white;
					colAttack.enabled = true;
					colAttacked.enabled = true;
					
					if (Random.value < 0.6f)
					{
						enemyState = EnemyState.Jump;
						
						if (spawnedPatternIndex == 1)
						{
							curVelY = Random.Range(2.0f,4.5f);
							if (randPosXsurprise < 2.5f)
							{
								curVelY *= 0.7f;
							}
							SoundManager.SM.Surprise.clip = SoundManager.SM.SurpriseClips[0];
						}
						else if (spawnedPatternIndex == 9)
						{
							curVelY = 1f; 
							SoundManager.SM.Surprise.clip = SoundManager.SM.SurpriseClips[1];
						}
						SoundManager.SM.Surprise.Play();
						PlayAnim("Jump");
						PoolManager.Pools["Effect"].Spawn(Prefab_EffectSurprise, trans.position, Quaternion.identity).parent = trans.parent;
					}
					else
					{
						enemyState = EnemyState.Fall;
						curVelY = 0; 
						trans.Translate(Vector3.up*Random.Range(0,1.3f));
						SoundManager.SM.SatgatIn.Play();
						PlayAnim("In");
					}

				}
				else
				{
					return;
				}
			}
			else if (spawnedPatternIndex == 2)
			{
				if (trans.position.x < RunnerPlayer.RP.trans.position.x + randPosX)
				{
					enemyState = EnemyState.Fall;
					animEnemy.color = Color.white;
					trans.parent = null;
					colAttack.enabled = true;
					colAttacked.enabled = true;
					tempVector.Set(trans.position.x, Camera.mainCamera.transform.position.y + 1, trans.position.z);
					trans.position = tempVector;
					PlayAnim("Fall1");
				}
				else
				{
					return;
				}
			}

		}
		else if (enemyState == EnemyState.Jump && curVelY < 0)
		{
			enemyState = EnemyState.Fall;
			PlayAnim("Fall");
		}
		if (enemyState == EnemyState.Die)
		{
			return;
		}
		
		// The second ray is only cast if the first misses, so hit holds whichever one found Land
		// within 1 unit. With no ground below, the floor drops to -10 and the scarecrow keeps
		// falling.
		if (Physics.Raycast(RayToGround1.position, Vector3.down, out hit, 1, layerMask) ||
		    Physics.Raycast(RayToGround2.position, Vector3.down, out hit, 1, layerMask))
		{
			GroundedPosY = hit.point.y - Building.colliderOffsetY;

			groundedTransform = hit.transform;
		}
		else
		{
			GroundedPosY = -10;
		}
		
		curVelY -= AccelerationY * Time.deltaTime;
		// The cap is 1.3 times MaxFallVelocityY, which is about 2.93 per second.
		if (curVelY < -MaxFallVelocityY*1.3f)
		{
			curVelY = -MaxFallVelocityY*1.3f;
		}
		
		// Anything more than 0.2 above the found ground starts falling from rest.
		if (enemyState == EnemyState.Move)
		{
			//flat에 있던 적이 떠 있는지 체크
			if (trans.position.y - GroundedPosY > 0.2f)
			{
				enemyState = EnemyState.Fall;
				curVelY = 0;
			}
		}
		
		trans.Translate(Vector3.up * curVelY * Time.deltaTime);
		// Landing snaps it onto GroundedPosY. A fall ends with the Land clip, whose callback plays
		// Idle, while other moving states go straight to Idle.
		if (trans.position.y < GroundedPosY)
		{
			groundedPos.Set(trans.position.x, GroundedPosY, trans.position.z);
			trans.position = groundedPos;
			
			if (enemyState == EnemyState.Fall)
			{
				enemyState = EnemyState.Idle;
				PlayAnim("Land");
			}
			else if (enemyState != EnemyState.Idle && enemyState != EnemyState.In)
			{
				enemyState = EnemyState.Idle;
				PlayAnim("Idle");
			}
			
			// Parenting to the landed-on collider carries the scarecrow with moving ground, and it
			// only happens while it has no parent.
			if (trans.parent == null)
			{
				trans.parent = groundedTransform;
			}
		}
	}
	
	/// <summary>
	/// bsNum sets the number of burning-soul effects, but index 1 always spawns 2. Then come the
	/// blade, hit and sound effects, a combo step if combo is on, a floating +30 score, and a
	/// debris pair: pieces 2 and 3 at 50%, 4 and 5 at 25%, or 0 and 1.
	/// </summary>
	public void SetDie(int bsNum)
	{
		// A repeated call while dying returns at once, so effects and score are not doubled.
		if (enemyState == EnemyState.Die) return;
		
		enemyState = EnemyState.Die;
		
		curVelY = 0;
		timerDead = 0;
		
		colAttack.enabled = false;
		colAttacked.enabled = false;
		
		colorTemp.r = 1;
		colorTemp.g = 0.2f;
		colorTemp.b = 0.2f;
		colorTemp.a = 1;
		animEnemy.color = colorTemp;
		
		ObjectSpawner.OS.SpawnEffectBlade(Center.position);
		ObjectSpawner.OS.SpawnEffectHit(Center.position);
		if (enemyColorIndex == 1)
		{
			bsNum = 2;
			for (int i = 0; i < bsNum; i++)
			{
				PoolManager.Pools["Effect"].Spawn(Prefab_BurningSoul, trans.position + Vector3.up * 0.1f + Vector3.forward * 0.01f, Quaternion.identity);	
			}
		}
		else
		{
			for (int i = 0; i < bsNum; i++)
			{
				PoolManager.Pools["Effect"].Spawn(Prefab_BurningSoul, trans.position + Vector3.up * 0.1f + Vector3.forward * 0.01f, Quaternion.identity);	
			}
		}
		PoolManager.Pools["Sound"].Spawn(Prefab_SoundSlashEnemy, trans.position, Quaternion.identity);
		
		if (RunnerPlayer.RP.isComboOn)
		{
			ConstVariable.CV.AddComboNum();
		}
		
		ObjectSpawner.OS.SpawnEffectPlusScore(trans.position + Vector3.forward * (-0.01f) + Vector3.up * 0.2f, ConstVariable.CV.AddScore(30));
			
		randDie = Random.value;
		
		if (randDie < 0.5f)
		{
			PoolManager.Pools["DiePiece"].Spawn(Prefab_DiePieces[2], Center.position - Vector3.forward * 0.02f + Vector3.up * 0.035f, Quaternion.identity);
			PoolManager.Pools["DiePiece"].Spawn(Prefab_DiePieces[3], Center.position - Vector3.forward * 0.01f, Quaternion.identity).parent = trans.parent;
		}
		else if (randDie < 0.75f)
		{
			PoolManager.Pools["DiePiece"].Spawn(Prefab_DiePieces[4], Center.position - Vector3.forward * 0.02f, Quaternion.identity).parent = trans.parent;
			PoolManager.Pools["DiePiece"].Spawn(Prefab_DiePieces[5], Center.position - Vector3.forward * 0.01f, Quaternion.identity).parent = trans.parent;
		}
		else
		{
			PoolManager.Pools["DiePiece"].Spawn(Prefab_DiePieces[0], Center.position - Vector3.forward * 0.02f, Quaternion.identity).parent = trans.parent;
			PoolManager.Pools["DiePiece"].Spawn(Prefab_DiePieces[1], Center.position - Vector3.forward * 0.01f, Quaternion.identity).parent = trans.parent;
		}
		EnemyDespawn();
	}
	
	void PlayAnim(string animName)
	{
		// Any clip without a callback clears the delegate, so a stale callback cannot fire, and a
		// missing clip name leaves the current animation playing.
		if (animName == "Land")
		{
			animEnemy.animationCompleteDelegate = LandCompleteDelegate;
		}
		else if (animName == "Die0" || animName == "Die1" || animName == "Die2")
		{
			animEnemy.animationCompleteDelegate = DieCompleteDelegate;
		}
		else if (animName == "In")
		{
			animEnemy.animationCompleteDelegate = InCompleteDelegate;
		}
		else
		{
			animEnemy.animationCompleteDelegate = null;
		}
		
		if (animEnemy.GetClipIdByName(animName) == -1) return;
		
		animEnemy.Play(animName);
	}	

	public void DieCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		animEnemy.color = Color.clear;
	}
	public void LandCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		PlayAnim("Idle");
	}
	public void InCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		// The In clip hands over to Fall only if the scarecrow has not landed in the meantime.
		if (enemyState == EnemyState.Fall)
		{
			PlayAnim("Fall");
		}
	}
}

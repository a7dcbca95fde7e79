/*
 * Controls the runner avatar: each Update, while the system state is Play, it runs an intro dash,
 * held-key jumps and a double jump, gravity, ground snapping from two downward raycasts, wall
 * hits, falling death and the blood-gauge bloody mode. Forward speed is written to
 * ConstVariable.CV.RunningSpeed; during play the avatar's x changes only in the intro dash, a wall
 * push and the bloody-mode slide. InitPlayState or InitMainMenuState resets state before a run or
 * the menu, ChargeBlood fills the gauge and OnTriggerEnter handles enemy hits. Completion
 * delegates set in PlayAnim advance the intro, end attacks and finish landings.
 */
using UnityEngine;

public class RunnerPlayer : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; the static access point other scripts use for this player.
	/// </summary>
	public static RunnerPlayer RP;

	// Components
	public Transform Prefab_EffectJump;
	public Transform Prefab_EffectJump2;
	public Transform Prefab_EffectLand;
	public Transform Prefab_EffectRun;
	public Transform Prefab_EffectRunLarge; // 오버드라이브 달릴 때 울퉁불퉁 나오는 이펙트
	public Transform Prefab_AfterImage;
	
	public Transform Prefab_SoundStep0;
	public Transform Prefab_SoundStep1;
	
	public tk2dSpriteAnimation NormalSpriteAnimation;
	public tk2dSpriteAnimation BmSpriteAnimation;
	// End Components
	
	
	[HideInInspector]
	public Transform trans;
	public Transform RayToGround1;
	public Transform RayToGround2;
	public Transform RayToWall;

	public tk2dAnimatedSprite animPlayer;
	public tk2dSprite spriteGaugeBack;
	public tk2dAnimatedSprite animAttackArea;
	/// <summary>
	/// Cached in Start so Update can set their fps from running speed; both get the same value, so
	/// switching between the normal and bloody libraries keeps the stride cadence.
	/// </summary>
	tk2dSpriteAnimationClip runAnimClip;
	tk2dSpriteAnimationClip runAnimClipBm;
	
	public AttackTriggerSphere scriptAttackTrigger;
	public ShakeRandom scriptSR_Gauge;
	
	Transform tempTrans;
	LayerMask layerMask;
	RaycastHit hit;
	/// <summary>
	/// Standing height from the ground rays, or -10 when neither ray hits; that -10 value also
	/// gates the wall check.
	/// </summary>
	float GroundedPosY;
	
	Vector3 groundedPos = Vector3.zero;
	Vector3 tempVector = Vector3.zero;
	
	/// <summary>
	/// Last ground object hit; landing and run effects are parented to it so they move with it.
	/// </summary>
	Transform groundedTransform;
	
	/// <summary>
	/// Vertical speed in units per second, positive up; reset to JumpVelocityY while a jump is held
	/// and reduced by gravity every frame.
	/// </summary>
	float curVelY = 0f;
	/// <summary>
	/// Bloody-mode slide speed: at 0.5 units/s the 0.1 gap between startPos and secondPos takes 0.2
	/// s.
	/// </summary>
	float changeStartVel = 0.5f;
	float changeRes = -0.3f;

	bool isBaseJump = false;

	public enum PlayerState
	{
		Run
		, JumpUp
		, FallDown
		, AfterJumpKeyReleased
		, Damaged
		, Idle
		, Die
	}
	/// <summary>
	/// Landing always sets Run; JumpUp and FallDown are the airborne states, Idle precedes the
	/// intro dash, and Die skips ground collision.
	/// </summary>
	public PlayerState playerState = PlayerState.Run;
	int dieState = 0;
	
	public bool IsWorkingCollideWall = true;
	public bool IsInvincible = false;
	public bool IgnoreEnemy = false;
	bool isCollidedWall = false;
	
	// 내부에 있는 좌표
	Vector3 startPos = Vector3.zero;

	// 바깥에서 들어오면서 나오는 좌표
	Vector3 secondPos = Vector3.zero;
	Vector3 thirdPos = Vector3.zero;
	/// <summary>
	/// While true, Update slides x by changeVel until it passes secondPos (moving right) or
	/// startPos (moving left), then snaps to it and clears the flag.
	/// </summary>
	bool isChangingPos = false;
	float changeVel = 0f;
	float changePosDir;
	
	
	[HideInInspector]
	public float curBlood = 0f;
	[HideInInspector]
	public float maxBlood = 100f;
	float floatBloodPerSec = 20f;
	float jumpBlood = 10f;
	bool isMeditating = false;
	
	float attackBlood = 0f;
	
	[HideInInspector]
	public bool isChargingBlood = false;
	
	[HideInInspector]
	public bool isBloodyMode = false;
	[HideInInspector]
	public int stateIndexBloodyMode = 0;
	[HideInInspector]
	public float timerBloodyMode = 0f; // 10초 짜리 블러디모드 유지
	float timerAfterImage = 0f;
	[HideInInspector]
	public float timerAfterBloodyMode = 0f;


	bool isDamaged = false;
	
	
	/// <summary>
	/// Vertical tuning: gravity 7.5 scaled ×1.3 while rising and ×3 while falling, a 4.5 fall-speed
	/// cap, and a fixed 2.25 rise while the jump key is held.
	/// </summary>
	float MaxFallVelocityY = 4.5f;
	float AccelerationY = 7.5f;
	float JumpVelocityY = 2.25f;

	float curMaxSpeedX;
	/// <summary>
	/// Upper bound for accelerated speed (RunningSpeed, or normalSpeed in bloody mode); the bloody
	/// 1.1 boost can still put RunningSpeed up to 4.18.
	/// </summary>
	float totalMaxSpeedX = 3.8f;
	public float BaseVelocityX = 1.8f;
	public float MinVelocityX = 1.6f;
	public float ObstacleDecrease = 0.2f; 
	
	
	
	float AccelerationX;
	
	[HideInInspector]
	public float jumpLimit;
	/// <summary>
	/// Seconds the current jump has been held; -1 means rising by input is over for this jump.
	/// </summary>
	float jumpTime;
	bool isShortJump;	
	
	
	
	bool isDead = false;
	
	int runAnimIndex;
	int lastRunAnimIndex;
	
	[HideInInspector]
	public bool isReady = false;
	float readyTimer;

	bool startJump = false;

	[HideInInspector]
	public int stateStart = 0;
	float startVel = 2f;
	/// <summary>
	/// Extra intro speed: starts at startVel and decays 1.8/s to a 0.1 floor; it is added to
	/// RunningSpeed and also moves the avatar left from x 0 back to startPos.
	/// </summary>
	float camVel = 0f;
	
	/// <summary>
	/// 0 on the ground, 1 after the first jump, 2 after the double jump; reset to 0 on landing.
	/// </summary>
	int jumpState = 0;
	
	bool isAttacking = false;
	
	public int level = 1;
	
	bool isFloating = false;
	
	Color colorAttackAreaInit;
	
	Color colorTemp = Color.white;
	float colorChangeSpeed = 5f;
	float colorBloodChangeSpeed = 4f;
	
	bool flagBloodyBlink = false;
	float timerBlink = 0f;
	
	bool isBloodyInvinsible = false;
	float timerBloodyInvinsible = 0f;
	
	[HideInInspector]
	public bool isComboOn;
	
	/// <summary>
	/// RunningSpeed saved when bloody mode starts; it keeps accelerating during the mode and
	/// becomes RunningSpeed again when the mode ends.
	/// </summary>
	float normalSpeed;
	
	/// <summary>
	/// Which Jump2 variant last played; variant 1 lands with the Land clip.
	/// </summary>
	int jumpAnimIndex = 0;
	
	
	// 발자국 소리
	float timerStepSound = 0f;
	int stepIndex = 0;
	
	float damagedStartTime = 0f;


	void Awake()
	{
		RP = this;
		trans = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Ground and wall rays hit only colliders on the Land layer.
		layerMask = 1<< LayerMask.NameToLayer("Land");

		if( animPlayer != null)
		{
			runAnimClip = NormalSpriteAnimation.clips[NormalSpriteAnimation.GetClipIdByName("Run")];
			runAnimClipBm = BmSpriteAnimation.clips[BmSpriteAnimation.GetClipIdByName("Run")];
		}


		// startPos is 60% of the half-width left of centre; secondPos, 0.1 to its right, is where
		// bloody mode holds the avatar.
		startPos.Set( -ConstVariable.halfWidth * 1.8f / 3f, trans.position.y, trans.position.z);
		secondPos.Set( startPos.x + 0.1f, startPos.y, startPos.z);

		trans.position = startPos;
		// Kept so InitBloodSettings and TurnOffBloodyMode can restore the attack area's tint.
		colorAttackAreaInit = animAttackArea.color;


		InitMainMenuState();
	}
	
	// 햄버거에서 스타트를 눌렀을 때 초기화 되는 시점
	public void InitPlayState() 
	{
		// 게임진행 시간 체크를 위한 셋팅기간의 여유가 끝나면 게임진행..
		ConstVariable.CV.GameSpeed = 1f;
		ConstVariable.CV.playStartTime = Time.time;
		ConstVariable.CV.isPlayingGame = true;
		
		// Starting speed by best score: a high score of 25000 fails the <10000 and <20000 tests
		// and gets 2; the <80000 and <100000 tiers both give 2.2.
		if( ConstVariable.CV.highScore < 10000)
		{
			BaseVelocityX = 1.6f;
		}
		else if( ConstVariable.CV.highScore < 20000)
		{
			BaseVelocityX = 1.8f;
		}
		else if( ConstVariable.CV.highScore < 40000)
		{
			BaseVelocityX = 2f;
		}
		else if( ConstVariable.CV.highScore < 80000)
		{
			BaseVelocityX = 2.2f;
		}
		else if( ConstVariable.CV.highScore < 100000)
		{
			BaseVelocityX = 2.2f;
		}
		else if( ConstVariable.CV.highScore >= 100000)
		{
			BaseVelocityX = 2.4f;
		}
		

		isDead = false;
		isAttacking = false;
		isCollidedWall = false;
		jumpState = 0;
		isChangingPos = false;
		stateStart = 0;
		
		if( stateStart == 9)
		{
			trans.position = startPos;
			ConstVariable.CV.RunningSpeed = BaseVelocityX;
			playerState = PlayerState.Run;
			PlayAnim("Run");
		}
		else
		{
			// The run begins idle at x 0 with zero speed; the Start clip's completion delegate
			// sets readyTimer, which lets Update begin the dash back to startPos.
			tempVector.Set(0, startPos.y, startPos.z);
			trans.position = tempVector;
			animAttackArea.transform.localScale = Vector3.zero;

			ConstVariable.CV.RunningSpeed = 0f;
			playerState = PlayerState.Idle;
			readyTimer = 0f;
	
			PlayAnim("Start");
			// 임시로 여기서 소리 플레이
			SoundManager.SM.PlayOneShot.PlayOneShot(SoundManager.SM.clipStartEffect);
		}

		InitBloodSettings();
	}
	
	// 스타일 선택창에서 메인창을 나올때 초기화 되는 시점
	public void InitMainMenuState()
	{
		ConstVariable.CV.GameSpeed = 1f;
		ConstVariable.CV.isPlayingGame = false;
		
		isDead = false;
		isAttacking = false;
		isCollidedWall = false;
		jumpState = 0;
		stateStart = 0;
		
		if( stateStart == 9)
		{
			trans.position = startPos;
		}
		else
		{
			// Parks the avatar far off screen at x -10000 with zero speed.
			tempVector.Set(-10000, startPos.y, startPos.z);
			trans.position = tempVector;
		}

		ConstVariable.CV.RunningSpeed = 0f;
		playerState = PlayerState.Idle;

		isReady = false;

		InitBloodSettings();
	}
	
	public void InitThemaChange()
	{
		// Puts the avatar straight back at startPos and running; Update itself returns early while
		// isThemaChanging is set.
		trans.position = startPos;
		
		playerState = PlayerState.Run;
		jumpState = 0;
		
		PlayAnim("Run");
	}
	
	/// <summary>
	/// Clears gauge, bloody-mode timers and tints so a new run or the menu starts without leftover
	/// bloody state.
	/// </summary>
	void InitBloodSettings()
	{
		isComboOn = false;
		isChargingBlood = false;
		isDamaged = false;
		
		isBloodyMode = false;
		timerBloodyMode = 0f;
		timerAfterBloodyMode = 0f;
		stateIndexBloodyMode = 0;
		
		curBlood = 0;
		
		colorTemp = Color.white;
		animPlayer.color = Color.white;
		animAttackArea.color = colorAttackAreaInit;
	}
	

	/// <summary>
	/// Order matters: intro, fall death, Die, damage tint, attack, wall lock, acceleration, jump
	/// input, jump rise, ground rays, gravity, edge fall, move and land, wall check, bloody timers,
	/// slide; each early return skips everything after it.
	/// </summary>
	void Update () 
	{
		if( ConstVariable.CV.systemState != SystemState.Play)
			return;

		if( ConstVariable.CV.isThemaChanging)
			return;
		
		
		// GameSpeed 0 acts as a pause for the player.
		if( ConstVariable.CV.GameSpeed == 0f)
			return;

		if( isDead)
		{
			return;
		}
		
		switch( stateStart)
		{
		// Waits for the Start clip: EffectStartCompleteDelegate sets readyTimer to 1, so the dash
		// starts on the next frame, or after 1 s at most; the return keeps everything else idle
		// meanwhile.
		case 0:
			readyTimer += Time.deltaTime;
			if( readyTimer >= 1f)
			{
				stateStart = 2;
				readyTimer = 0f;
				
				camVel = startVel;
				ConstVariable.CV.RunningSpeed = BaseVelocityX + startVel;
				playerState = PlayerState.Run;
				
				PlayAnim( "Run");
			}
			
			return;
			
		case 1:
			readyTimer += Time.deltaTime;
			if( readyTimer > 0f)
			{
				stateStart = 2;
				readyTimer = 0f;
			}
			break;
			
		// Dash back: camVel 2 reaches the 0.1 floor after about 1.06 s (1.9 / 1.8); the avatar
		// keeps moving left until startPos, where stateStart becomes 3 and speed returns to
		// BaseVelocityX.
		case 2:
			camVel -= Time.deltaTime * 1.8f;
			if( camVel < 0.1f)
				camVel = 0.1f;
			ConstVariable.CV.RunningSpeed = BaseVelocityX + camVel;
			
			trans.Translate( Vector3.right * Time.deltaTime * -camVel);
			
			if( trans.position.x <= startPos.x)
			{
				stateStart++;
				tempVector.Set(startPos.x, trans.position.y, trans.position.z);
				trans.position = tempVector;
				
				ConstVariable.CV.RunningSpeed = BaseVelocityX;
			}
			break;
		}
		
		// Dropping below y -1 ends the run; invincibility instead lifts the avatar 2.5 units and
		// skips the rest of the frame.
		if( trans.position.y < -1f)
		{
			if( IsInvincible)
			{
				trans.Translate( Vector3.up * 2.5f);
				return;
			}
			
			if( isBloodyMode)
				TurnOffBloodyMode();
			
			ConstVariable.CV.SetState( SystemState.PlayEnd);
			isDead = true;
		}


		// 죽었을 때 아바타 처리
		if( playerState == PlayerState.Die)
		{
			// Die fades the red tint toward white and the attack area out by fixed per-frame
			// steps; with no ground check here, the body hops from curVelY 1.5 and sinks until the
			// y < -1 test above ends the run.
			if( animPlayer.color.g < 1f)
			{
				colorTemp = animPlayer.color;
				colorTemp.g += 0.08f;
				colorTemp.b += 0.08f;
				animPlayer.color = colorTemp;
			}

			if( animAttackArea.color.a > 0f)
			{
				colorTemp = animAttackArea.color;
				colorTemp.a -= 0.05f;
				animAttackArea.color = colorTemp;
			}

			curVelY -= AccelerationY * Time.deltaTime;
			if( curVelY < -MaxFallVelocityY / 2f)
				curVelY = -MaxFallVelocityY / 2;

			trans.Translate( Vector3.up * curVelY * Time.deltaTime);
			return;
		}
		
		// 혈액흡수는 끝났지만 데미지 입은 효과가 유지되는 부분
		if( isChargingBlood || isDamaged)
		{
			// Fades the tint from SetDamaged or ChargeBlood back to white by a fixed 0.065 per
			// frame, so the fade length depends on frame rate; once green passes 1 both flags
			// clear.
			if( animPlayer.color.g <= 1)
			{
				colorTemp = animPlayer.color;
				colorTemp.g += 0.065f;
				colorTemp.b += 0.065f;
				animPlayer.color = colorTemp;
				
			}
			else
			{
				isChargingBlood = false;
				isDamaged = false;
				
				colorTemp = Color.white;
				animPlayer.color = colorTemp;
			}
		}
		
		if( InputManager.IM.attackHit)
		{
			if( playerState == PlayerState.Run)
			{
				PlayAnim("RunAttack");
			}
			else
				PlayAnim("JumpAttack");
			scriptAttackTrigger.SetTriggerOn();
			// isAttacking makes PlayAnim ignore non-attack clips until AttackCompleteDelegate
			// clears it.
			isAttacking = true;
		}
		
		
		// After a wall hit only gravity applies, doubled while falling, and the rest of Update is
		// skipped, so the avatar drops until the fall-death check ends the run.
		if( isCollidedWall)
		{
			if( curVelY < 0f)
			{
				// 떨어지는 중에는 좀 더 땡기자.
				curVelY -= AccelerationY * Time.deltaTime * 2f;
			}
			else
			{
				curVelY -= AccelerationY * Time.deltaTime;
			}
			
			if( curVelY < -MaxFallVelocityY)
				curVelY = -MaxFallVelocityY;
			
			trans.Translate( Vector3.up * curVelY * Time.deltaTime);
			return;
		}
		

		// Slower speeds accelerate faster, e.g. 0.015/s below 2.2, so 1.6 to 2.2 takes 40 s;
		// bloody mode reads normalSpeed so its 1.1 boost does not change the band.
		if( isBloodyMode)
		{
			if( normalSpeed < 0)
			{
				ConstVariable.CV.RunningSpeed = 0f;
				runAnimIndex = 0;
			}
			else if( normalSpeed < 2.2)
			{
				AccelerationX = 0.015f;
				runAnimIndex = 0;
			}
			else if( normalSpeed < 2.7)
			{
				AccelerationX = 0.01f;
				runAnimIndex = 0;
			}
			else if( normalSpeed < 3f)
			{
				AccelerationX = 0.007f;
				runAnimIndex = 0;
			}
			else if( normalSpeed < 3.5f)
			{
				AccelerationX = 0.008f;
				runAnimIndex = 1;
			}
			else
			{
				AccelerationX = 0.0025f;
				runAnimIndex = 2;
			}
		}
		else
		{
			if( ConstVariable.CV.RunningSpeed < 0)
			{
				ConstVariable.CV.RunningSpeed = 0f;
				runAnimIndex = 0;
			}
			else if( ConstVariable.CV.RunningSpeed < 2.2)
			{
				AccelerationX = 0.015f;
				runAnimIndex = 0;
			}
			else if( ConstVariable.CV.RunningSpeed < 2.7)
			{
				AccelerationX = 0.01f;
				runAnimIndex = 0;
			}
			else if( ConstVariable.CV.RunningSpeed < 3f)
			{
				AccelerationX = 0.007f;
				runAnimIndex = 0;
			}
			else if( ConstVariable.CV.RunningSpeed < 3.5f)
			{
				AccelerationX = 0.008f;
				runAnimIndex = 1;
			}
			else
			{
				AccelerationX = 0.0025f;
				runAnimIndex = 2;
			}
		}
		
		// No acceleration during the intro.
		if( stateStart <= 2)
			AccelerationX = 0f;
		
		if( playerState == PlayerState.Run)
		{
			// Stride fps is 16 per unit of speed, e.g. speed 2 plays at 32 fps; during the intro
			// camVel is left out so the legs follow base speed.
			if( stateStart <= 2)
			{
				// 시작시에 대시 나오는 처리.
				runAnimClip.fps = (ConstVariable.CV.RunningSpeed - camVel) * 16f;
				
				runAnimClipBm.fps = runAnimClip.fps;
			}
			else
			{
				runAnimClip.fps = ConstVariable.CV.RunningSpeed * 16f;
				
				runAnimClipBm.fps = runAnimClip.fps;
			}

			PlaySoundStep();
		}
		

		// In bloody mode only normalSpeed grows; RunningSpeed stays at the boosted value
		// TurnOnBloodyMode set.
		if( stateStart >= 3)
		{
			if( isBloodyMode)
			{
				normalSpeed += AccelerationX * Time.deltaTime;
				if( normalSpeed < 0)
					normalSpeed = 0;
				
				if( normalSpeed > totalMaxSpeedX)
					normalSpeed = totalMaxSpeedX;
				
			}
			else
			{
				ConstVariable.CV.RunningSpeed += AccelerationX * Time.deltaTime;
				if( ConstVariable.CV.RunningSpeed < 0)
					ConstVariable.CV.RunningSpeed = 0;
				
				if( ConstVariable.CV.RunningSpeed > totalMaxSpeedX)
					ConstVariable.CV.RunningSpeed = totalMaxSpeedX;
			}
		}

		// A jump starts from Run, and the double jump only while jumpState is 1; at 2 no further
		// jump is taken until landing.
		if( playerState == PlayerState.Run || jumpState == 1)
		{
			if( InputManager.IM.jumpHit || startJump)
			{
				if( !startJump || jumpState != 1)
				{
					if( jumpState == 0)
					{
						jumpTime = 0;
						isShortJump = false;
						playerState = PlayerState.JumpUp;
						jumpState++;
					}
					else
					{
						jumpTime = 0;
						isShortJump = false;
						playerState = PlayerState.JumpUp;
						jumpState++;
					}
				}
			}
		}
		
		// While the key is held and jumpTime is within jumpLimit, curVelY is reset to 2.25 every
		// frame, so longer holds jump higher.
		if( playerState == PlayerState.JumpUp)
		{
			float ratio = 0f;
			if( stateStart <= 2)
				ratio = ConstVariable.CV.RunningSpeed - camVel;
			else
				ratio = ConstVariable.CV.RunningSpeed;

			// The first jump allows 0.085 s per unit of speed and the double jump 0.09, capped at
			// 0.35 s: at speed 2 a first jump can rise for 0.17 s, while boosted speed 4.18 would
			// give 0.376 and is capped.
			if( jumpState != 1)
				jumpLimit = ratio * 0.09f;
			else
				jumpLimit = ratio * 0.085f;
			
			if( jumpLimit > 0.35f)
				jumpLimit = 0.35f;
			
			// 즉시 점프키 처리중 후반부에 플레이어가 실제로 점프키를 누르고 있는지 확인 후 점프 끝낼 지 계속 이어갈지 결정.
			if( startJump && jumpTime > 0.08f)
			{
				startJump = false;
				jumpTime = 0.08f;
			}
			
			
			
			if( jumpTime >= 0)
			{
				// 조이스틱을 누르고 있거나 또는 때는 즉시처리 키 입력인 스타팅 패드를 밟고 있는 경우
				if( InputManager.IM.jumpPressed || startJump)
				{
					// jumpTime is exactly 0 only on the jump's first frame, so effect, clip and
					// sound fire once; JumpClips index 0 is the first jump and 1 the double jump.
					if( jumpTime == 0)
					{
						if( jumpState == 1)
						{
							PoolManager.Pools["Effect"].Spawn( Prefab_EffectJump, trans.position, Quaternion.identity).parent = groundedTransform;
							PlayAnim( "Jump");
						}
						else
						{
							PoolManager.Pools["Effect"].Spawn( Prefab_EffectJump2, trans.position, Quaternion.identity);
							PlayAnim( "Jump2");
						}
						
						SoundManager.SM.Jump.clip = SoundManager.SM.JumpClips[ jumpState - 1];
						SoundManager.SM.Jump.Play();
					}
					
					if( jumpTime > jumpLimit)
					{
						// After the += below this is slightly above -1; the next frame's else
						// branch sets exactly -1, which the FallDown test needs.
						jumpTime = -1f;
					}
					
					jumpTime += Time.deltaTime;

				}
				else
				{
					jumpTime = -1f;
				}
			}
			else
			{
				jumpTime = -1f;
			}
			
			if( jumpTime > 0)
			{
				curVelY = JumpVelocityY;
			}
			
			// curVelY <= 0f 는 최고로 상승하다가 이전에 조이스틱을 놨을 때. 상승이 멈추고 떨어지는 중에 누르지도 않은 채로 이게 실행되면
			// 다시 상승으로 돌아가는 것이었다. 그 이유로 적용해놨던 부분. 상승중이 아닐 때만 실행 가능하게..
			if( !isShortJump && jumpTime == -1 && curVelY < 0)
			{
				// Only the first jump switches to the Fall clip; a double jump keeps its Jump2
				// clip while falling.
				playerState = PlayerState.FallDown;
				if( jumpState == 1)
				{
					PlayAnim("Fall");
				}
			}
		}

		// 이부분에서 접지 상태를 체크한다.
		if( Physics.Raycast(RayToGround1.position, Vector3.down, out hit, 1f, layerMask)
		   || Physics.Raycast(RayToGround2.position, Vector3.down, out hit, 1f, layerMask))
		{
			// Rays are 1 unit long from two foot points and the second is cast only if the first
			// misses; the surface is lowered by Building.colliderOffsetY to give the standing
			// height.
			GroundedPosY = hit.point.y - Building.colliderOffsetY;
			groundedTransform = hit.transform;
		}
		else
		{
			GroundedPosY = -10f; // 비접지 상태
		}
		
		if( curVelY < 0f)
		{
			// 떨어지는 중에는 좀 더 땡기자.
			curVelY -= AccelerationY * Time.deltaTime * 3f;
		}
		else
		{
			// Rising gravity is 9.75/s² and falling 22.5/s², so a fall from rest reaches the -4.5
			// cap in 0.2 s.
			curVelY -= AccelerationY * Time.deltaTime * 1.3f;
		}
		
		if( curVelY < -MaxFallVelocityY)
			curVelY = -MaxFallVelocityY;
		
		// jump 상태는 점프애니메이션 중에 뛰는 애니로 바로 바뀌는 문제 처리
		// 점프 가산값 0 일 때 공중에 떨어지는 거 체크하여 FallDown 으로 강제이행되게...
		if( playerState == PlayerState.Run)
		{
			// 공중에 떠있다...
			if( trans.position.y - GroundedPosY > 0.2f)
			{
				PlayAnim( "Fall");
				playerState = PlayerState.FallDown;
				
				// Running off an edge starts the fall at zero vertical speed.
				curVelY = 0f;
			}
		}
		
		trans.Translate(Vector3.up * curVelY * Time.deltaTime);
		
		// Any frame below the ground height snaps onto it; only airborne states switch to Run and
		// reset jumpState and vertical speed.
		if( trans.position.y < GroundedPosY)
		{
			groundedPos.Set( trans.position.x, GroundedPosY, trans.position.z);
			trans.position = groundedPos;
			
			if( playerState != PlayerState.Run && playerState != PlayerState.Die)
			{
				playerState = PlayerState.Run;
				
				// Land plays only after the Jump2_1 variant; LandCompleteDelegate then switches to
				// Run.
				if( jumpState == 2 && jumpAnimIndex == 1)
				{
					PlayAnim("Land");
				}
				else
				{
					PlayAnim( "Run");
				}
				
				// 착지지점 효과
				PoolManager.Pools["Effect"].Spawn( Prefab_EffectLand, trans.position - Vector3.up * 0.005f, Quaternion.identity).parent = groundedTransform;
				
				curVelY = 0f;
				jumpState = 0;
				isFloating = false;
				
				if( startJump)
					startJump = false;
			}
		}
		
		// 왼쪽 코너 근방에서 벽이 만나는 경우
		if( !IsInvincible && GroundedPosY == -10f)
		{
			// A ray to the right, as long as the gap to RayToGround1, finds a Land wall; speed
			// drops to 0, the avatar is placed 0.07 left of the hit and isCollidedWall takes over
			// Update.
			if( Physics.Raycast(RayToWall.position, Vector3.right, out hit, RayToGround1.position.x - RayToWall.position.x, layerMask))
			{
				isCollidedWall = true;
				AccelerationX = 0f;
				ConstVariable.CV.RunningSpeed = 0f;
				
				trans.Translate( Vector3.right * (hit.point.x - (trans.position.x + 0.07f)));
				
				PlayAnim("Fall");
				playerState = PlayerState.FallDown;
				
				SoundManager.SM.Attacked.Play();
			}
		}

		// The full gauge drains at 150/s, so 100 empties in about 0.67 s, then bloody mode starts.
		if( stateIndexBloodyMode == 1)
		{
			curBlood -= Time.deltaTime * 150f;
			if( curBlood < 0f)
			{
				curBlood = 0f;
				stateIndexBloodyMode++; // 2
				
				TurnOnBloodyMode();
			}
		}

		// Leaves an after-image every 0.07 s until timerBloodyMode runs out (10 s, minus 5 per
		// hit).
		if( isBloodyMode)
		{
			timerAfterImage += Time.deltaTime;
			if( timerAfterImage >= 0.07f)
			{
				timerAfterImage = 0f;
				PoolManager.Pools["Effect"].Spawn( Prefab_AfterImage, trans.position, Quaternion.identity);
			}	


			
			timerBloodyMode -= Time.deltaTime;
			if( timerBloodyMode <= 0f)
			{
				TurnOffBloodyMode();
			}
		}

		// The one-second hit immunity keeps counting after bloody mode ends, so a hit that ends
		// the mode is not followed by a lethal one within that second.
		if( isBloodyInvinsible)
		{
			timerBloodyInvinsible += Time.deltaTime;
			if( timerBloodyInvinsible > 1f)
			{
				isBloodyInvinsible = false;
			}			
		}
		
		if( isChangingPos)
		{
			// Moves at ±0.5/s and snaps at the target, removing any overshoot from a long frame.
			trans.Translate( Vector3.right * Time.deltaTime * changeVel);
			
			if( changeVel > 0)
			{
				if( trans.position.x > secondPos.x)
				{
					tempVector.Set(secondPos.x, trans.position.y, trans.position.z);
					trans.position = tempVector;
					
					isChangingPos = false;
				}
			}
			else
			{
				if( trans.position.x < startPos.x)
				{
					tempVector.Set(startPos.x, trans.position.y, trans.position.z);
					trans.position = tempVector;
					
					isChangingPos = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Entering from normal saves RunningSpeed to normalSpeed, boosts it 10% (3 becomes 3.3) and
	/// slides to secondPos; entering while already active only reapplies the boost to normalSpeed
	/// and refreshes timer, combo and effects.
	/// </summary>
	void TurnOnBloodyMode()
	{
		if( isBloodyMode)
		{
			ConstVariable.CV.RunningSpeed = normalSpeed * 1.1f;
		}
		else
		{
			normalSpeed = ConstVariable.CV.RunningSpeed;
			
			// 위치 보정
			ConstVariable.CV.RunningSpeed *= 1.1f;
			
			isChangingPos = true;
			changeVel = changeStartVel;
			changePosDir = 1f;
			
			animPlayer.anim = BmSpriteAnimation;
			if( playerState == PlayerState.Run)
			{
				PlayAnim( "Run");
			}
		}
		
		if( !isComboOn)
		{
			isComboOn = true;
		}
		
		ConstVariable.CV.AddComboNum();
		
		isBloodyMode = true;
		timerBloodyMode = 10f;
		timerAfterBloodyMode = 0f;
		timerBloodyInvinsible = 0f;
		
		spriteGaugeBack.spriteId = spriteGaugeBack.GetSpriteIdByName( "BloodgaugeBack1");
		
		animAttackArea.GetComponent<AttackTriggerSphere>().SetBloodyEffectOn();
		
		TimerBloodyModeDisplay.TB.SetVisible();

		SoundManager.SM.BloodOn.Play();
		SoundManager.SM.ComboOn.Play();
		ScoreCounter.SC.SetScore((int)ConstVariable.CV.fscore);
		SoundManager.SM.MiddleScore.Play();
	}
	
	void TurnOffBloodyMode()
	{
		// Restores normalSpeed, including what it gained during the mode; with the gauge full
		// again (index 1) it returns before the slide back and SetBloodyOff, so the drain can
		// restart the mode at secondPos.
		ConstVariable.CV.RunningSpeed = normalSpeed;
		
		animPlayer.anim = NormalSpriteAnimation;
		if( playerState == PlayerState.Run)
		{
			PlayAnim( "Run");
		}
		
		isBloodyMode = false;
		timerBloodyMode = 0f;
		timerAfterBloodyMode = 0f;
		
		colorTemp = Color.white;
		animAttackArea.color = colorAttackAreaInit;
		
		spriteGaugeBack.spriteId = spriteGaugeBack.GetSpriteIdByName("BloodgaugeBack");
		
		if( stateIndexBloodyMode == 1)
			return;
		
		stateIndexBloodyMode = 0;
		
		isChangingPos = true;
		changeVel = -changeStartVel;
		changePosDir = -1f;
		
		animAttackArea.GetComponent<AttackTriggerSphere>().SetBloodyOff();
	}
	
	/// <summary>
	/// Unknown clip names are ignored; while attacking only attack clips play, and otherwise each
	/// clip installs its own completion delegate or clears it.
	/// </summary>
	public void PlayAnim( string animName)
	{
		if( animName == "Jump2")
		{
			// The int Random.Range excludes its maximum, so this picks Jump2_0 or Jump2_1.
			jumpAnimIndex = Random.Range( 0, 2);
			animName = "Jump2_" + jumpAnimIndex;
		}
		
		if( animPlayer.GetClipIdByName(animName) == -1)
			return;
		
		if( isAttacking)
		{
			if( animName == "RunAttack" || animName == "JumpAttack")
			{
				animPlayer.Play(animName);
				animPlayer.animationCompleteDelegate = AttackCompleteDelegate;
			}
		}
		else
		{
			animPlayer.Play(animName);
			
			if( animName == "Fall" || animName == "JumpShortFall")
			{
				animPlayer.animationCompleteDelegate = null;
			}
			else if( animName == "RunAttack" || animName == "JumpAttack")
			{
				animPlayer.animationCompleteDelegate = AttackCompleteDelegate;
			}
			else if( animName == "Land")
			{
				animPlayer.animationCompleteDelegate = LandCompleteDelegate;
			}
			else if( animName == "Die")
			{
				animPlayer.animationCompleteDelegate = DieCompleteDelegate;
			}
			else if( animName == "Start")
			{
				animPlayer.animationCompleteDelegate = EffectStartCompleteDelegate;

			}
			else
			{
				animPlayer.animationCompleteDelegate = null;
			}
		}
	}
	
	public void LandCompleteDelegate( tk2dAnimatedSprite sprite, int clipId)
	{
		PlayAnim("Run");
	}
	
	/// <summary>
	/// Restores the clip for the current state once an attack finishes; Idle and Die get no new
	/// clip.
	/// </summary>
	public void AttackCompleteDelegate( tk2dAnimatedSprite sprite, int clipId)
	{
		isAttacking = false;
		
		if( playerState == PlayerState.Run)
		{
			PlayAnim("Run");
		}
		else if( playerState == PlayerState.JumpUp)
		{
			PlayAnim("Jump");
		}
		else if( playerState == PlayerState.FallDown)
		{
			PlayAnim("Fall");
		}
	}
	
	public void DieCompleteDelegate( tk2dAnimatedSprite sprite, int clipId)
	{
		dieState = 1;
	}
	
	public void EffectStartCompleteDelegate( tk2dAnimatedSprite sprite, int clipId)
	{
		// Meets Update's readyTimer >= 1 test, so the dash starts on the next frame.
		readyTimer = 1f;
		animAttackArea.GetComponent<AttackTriggerSphere>().SetStartUp();
	}
	
	
	/// <summary>
	/// Two steps per Run clip cycle: the interval is half the clip's length, e.g. 8 frames at 32
	/// fps gives a step every 0.125 s; at speed 0 the fps is 0, the float division gives infinity
	/// and no step fires.
	/// </summary>
	public void PlaySoundStep()
	{
		timerStepSound += Time.deltaTime;
		if( timerStepSound > runAnimClip.frames.Length * 0.5f / runAnimClip.fps)
		{
			timerStepSound = 0f;
			PoolManager.Pools["Sound"].Spawn( stepIndex == 0 ? Prefab_SoundStep0 : Prefab_SoundStep1, Vector3.zero, Quaternion.identity);
			// Alternates the two step sounds; the dust is parented to the ground so it moves with
			// it.
			stepIndex = (stepIndex + 1) % 2;
			
			if( groundedTransform != null)
			{
				if( !isBloodyMode)
				{
					PoolManager.Pools["Effect"].Spawn( Prefab_EffectRun, trans.position, Quaternion.identity).parent = groundedTransform;
				}
				else
				{
					// 울퉁불퉁
					PoolManager.Pools["Effect"].Spawn( Prefab_EffectRunLarge, trans.position, Quaternion.identity).parent = groundedTransform;
				}
			}
		}
	}
	
	void OnTriggerEnter( Collider other)
	{
		if( IgnoreEnemy)
			return;
		
		// Hits in the first two frames after an attack press (counter 0 or 1) are ignored.
		if( InputManager.IM.frameCountAfterAttackHit >= 0 && InputManager.IM.frameCountAfterAttackHit <= 1)
		{
			return;
		}

		if( playerState == PlayerState.Die)
			return;

		if( other.gameObject.layer == LayerMask.NameToLayer("EnemyAttack"))
		{
			// In bloody mode a hit costs 5 s of the mode, ends the combo and starts one second of
			// immunity; outside it, a hit kills, with the Die state and a 1.5 upward hop.
			if( isBloodyMode)
			{
				if( !isBloodyInvinsible)
				{
					isBloodyInvinsible = true;
					timerBloodyInvinsible = 0f;
					
					timerBloodyMode -= 5f;
					
					if( timerBloodyMode <= 0f)
					{
						TurnOffBloodyMode();
					}
					
					ConstVariable.CV.SetComboEnd();
					ComboDisplay.CD.SetFadeOut();
					
					SetDamaged();
				}
			}
			else if( !isBloodyInvinsible)
			{
				SetDamaged();
				isAttacking = false;
				
				curVelY = 1.5f;
				playerState = PlayerState.Die;
				dieState = 0;
				PlayAnim("Die");
				
				ConstVariable.CV.SetComboEnd();
			}
		}
	}
	
	void SetDamaged()
	{
		// The red tint is faded back to white by Update's isDamaged branch.
		isDamaged = true;
		colorTemp.r = 1f;
		colorTemp.g = 0.2f;
		colorTemp.b = 0.2f;
		colorTemp.a = 1f;
		animPlayer.color = colorTemp;
		
		CameraQuake.CQ.SetQuakeOn( 0.0056f, 0.5f);
		
		scriptSR_Gauge.SetShakeOn( 2f / 64f, 0.5f);
		
		DamagedScreen.DS.SetEffectOn();
		
		SoundManager.SM.Attacked.Play();
	}
	
	public void ChargeBlood()
	{
		// Adds 8.4 per call until the gauge reaches maxBlood, which starts the drain (index 1);
		// during the drain calls still tint the avatar but add nothing.
		if( stateIndexBloodyMode != 1)
		{
			curBlood += 8.4f;
			if( curBlood >= maxBlood)
			{
				curBlood = maxBlood;
				stateIndexBloodyMode = 1;
			}
		}
		
		isChargingBlood = true;
		animPlayer.color = ConstVariable.CV.colorBlood;
	}
}

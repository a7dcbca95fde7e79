/*
 * Drives a pooled bomb hazard. Spawning hides it and disables its collider. While Idle it stays
 * put until it is within 3 units ahead of the player, then it shows itself, plays a sound,
 * animation and effect, and jumps. Otherwise it moves under clamped gravity while spinning until
 * SetDie or leaving the screen returns it to the "Pool" pool.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	private Transform trans;
	
	private tk2dAnimatedSprite animEnemy;
	private Collider col;
	
	public Transform Prefab_EffectSurprise;
	public Transform Prefab_EffectBomb;
	
    private float playerPosX;
	
	private LayerMask layerMask;
	
	private float MaxFallVelocityY = 2.25f;
	private float AccelerationY = 7.5f;
	private float curVelY;
	
	private float curVelX = 0.5f;
	private float JumpVelocityY = 2.25f;
	
	private bool isOutOfCamera = false;
	
	private float rotateSpeed;

	private EnemyState enemyState = EnemyState.Idle;
	
	void Awake()
	{
		trans = transform;
		col = collider;
		animEnemy = GetComponent<tk2dAnimatedSprite>();
	}
	
	void Start ()
	{
		playerPosX = - ConstVariable.halfWidth * 2 / 3;
	}

	public void OnSpawned()
	{
		isOutOfCamera = false;
		enemyState = EnemyState.Spawned;
		curVelY = 0;
		
		animEnemy.color = Color.clear;
		col.enabled = false;

		trans.right = Vector3.left;
		curVelX = 0;
		// Update adds this many degrees on every frame, so each frame turns it by between -15 and
		// 15 degrees.
		rotateSpeed = Random.Range(-15.0f, 15.0f);
	}
	
	void EnemyDespawn()
	{
		trans.parent = null;
		PoolManager.Pools["Pool"].Despawn(trans);
	}

	void Update ()
	{
		if (trans.position.x < -ConstVariable.halfWidth)
		{
			isOutOfCamera = true;
		}

		// Once it has passed the left edge, reappearing beyond the right edge also despawns it.
		if (isOutOfCamera)
		{
			if (trans.position.x > ConstVariable.halfWidth)
			{
				EnemyDespawn();
			}
		}
		
		if (trans.position.x < -ConstVariable.halfWidth - 0.3f || trans.position.y < -1)
		{
			EnemyDespawn();
			return;
		}
		
		if (enemyState == EnemyState.Idle)
		{
			if (trans.position.x < RunnerPlayer.RP.trans.position.x + 3)
			{
				enemyState = EnemyState.Jump;
				
				animEnemy.color = Color.white;
				col.enabled = true;
				curVelY = 4.5f; 
				
				SoundManager.SM.Surprise.clip = SoundManager.SM.SurpriseClips[0];
				SoundManager.SM.Surprise.Play();

				PlayAnim("Bomb_Light");
				PoolManager.Pools["Effect"].Spawn(Prefab_EffectSurprise, trans.position, Quaternion.identity).parent = trans.parent;
			}
			else
			{
				return;
			}
		}
		
		if (enemyState == EnemyState.Die)
		{
			return;
		}
		
		// Gravity is 7.5 per second squared with fall speed capped at 2.25, so the 4.5 jump turns
		// to falling after 0.6 seconds.
		curVelY -= AccelerationY * Time.deltaTime;
		if (curVelY < -MaxFallVelocityY)
		{
			curVelY = -MaxFallVelocityY;
		}
		
		trans.Translate(Vector3.up * curVelY * Time.deltaTime, Space.World);
		trans.Rotate(Vector3.forward, rotateSpeed, Space.World);
	}
	
	public void SetDie()
	{
		if (enemyState == EnemyState.Die) return;
		
		enemyState = EnemyState.Die;
		
		curVelY = 0;

		PoolManager.Pools["Effect"].Spawn(Prefab_EffectBomb, trans.position - Vector3.forward * 0.01f , Quaternion.identity);
		
		ObjectSpawner.OS.SpawnEffectBlade(trans.position);
		
		EnemyDespawn();
	}
	
	void PlayAnim(string animName)
	{
		// Clearing the delegate stops a callback from an earlier clip from firing, and an unknown
		// clip name leaves the current animation playing.
		animEnemy.animationCompleteDelegate = null;
		
		if (animEnemy.GetClipIdByName(animName) == -1) return;
		
		animEnemy.Play(animName);
	}	
}

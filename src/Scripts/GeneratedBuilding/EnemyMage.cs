/*
 * Runs a pooled mage enemy through reveal, attack and death. Spawning hides it, disables its
 * collider, faces it randomly, and with 70% odds marks the player as already noticed. While Idle,
 * Update reveals it inside the right edge. If it has not noticed the player, it turns left and
 * attacks once it crosses noticeX, then returns to idle when the clip ends. SetDie plays the death
 * clip, and Update despawns it a second later.
 */
using UnityEngine;

public class EnemyMage : MonoBehaviour
{
	private Transform trans;
	
    public tk2dAnimatedSprite animEnemy;
    public Transform RayToGround1;
    public Transform RayToGround2;
	
    private float playerPosX;

	private LayerMask layerMask;
	private RaycastHit hit;
	private float GroundedPosY;
	private Transform groundedTransform;
	
	private float MaxVelocityY = 2.25f;
	private float AccelerationY = 7.5f;
	private float curVelY;
	
	private int spawnedPatternIndex = 0;
	private float randPosX;
	
	private float curVelX = 0.5f;
	private Vector3 tempVector = Vector3.zero;
	private Vector3 groundedPos = Vector3.zero;

	private EnemyClass enemyClass = EnemyClass.Mage;
	private EnemyState enemyState = EnemyState.Idle;
	
	private bool bNotice;
	private float noticeX;
	
	private Component tempComp;
	
	void Awake()
	{
		trans = transform;
	}
	
	void Start ()
	{
		playerPosX = - ConstVariable.halfWidth * 3 / 4;
		// Turns the Land layer index into a bit mask that raycasts can use to hit only that layer.
		layerMask = 1 << LayerMask.NameToLayer("Land");
	}

	public void OnSpawned()
	{
		enemyState = EnemyState.Spawned;
		curVelY = 0;
		
		spawnedPatternIndex = 0;
		
		if (spawnedPatternIndex == 0)
		{
			animEnemy.color = Color.clear;
			collider.enabled = false;
			if (Random.value < 0.5f)
			{
				trans.right = Vector3.right;
			}
			else
			{
				trans.right = Vector3.left;
			}
		}
		
		if (Random.value < 0.3f)
		{
			bNotice = false;
		}
		else
		{
			bNotice = true;

		}
		
		noticeX = Random.Range(0.5f, 1.3f);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// diedTime comes from SetDie, so this waits one second after death, letting the death clip
		// play before the object returns to the pool.
		if (enemyState == EnemyState.Die && Time.time - diedTime > 1)
		{
			trans.parent = null;
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		
		if (trans.position.x < -ConstVariable.halfWidth - 0.3f || trans.position.y < -1)
		{
			trans.parent = null;
			tempComp = GetComponentInChildren<LightningEffect>();
			
			// Detaching a LightningEffect child leaves it in the scene instead of taking it into
			// the pool with the mage.
			if (tempComp != null)
			{
				tempComp.transform.parent = null;
			}
			PoolManager.Pools["Pool"].Despawn(trans);
			return;
		}
		
		if (enemyState == EnemyState.Idle && spawnedPatternIndex == 0)
		{
			if (trans.position.x < ConstVariable.halfWidth + 0.1f)
			{
				enemyState = EnemyState.Idle;
				animEnemy.color = Color.white;
				collider.enabled = true;
				animEnemy.Play("Mage_Idle");
			}
			else
			{
				return;
			}
		}
		
		if (enemyState != EnemyState.Die && bNotice == false)
		{
			// An unnoticed mage does nothing more until it crosses noticeX, which is between 0.5
			// and 1.3.
			if (trans.position.x < noticeX)
			{
				bNotice = true;
				trans.right = Vector3.left;
				animEnemy.Play("Mage_Attack");
				animEnemy.animationCompleteDelegate = AttackCompleteDelegate;
			}
			else
			{
				return;
			}
		}
	}
	
	float diedTime;
	public void SetDie()
	{
		diedTime = Time.time;
		collider.enabled = false;
		
		enemyState = EnemyState.Die;

		animEnemy.Play("Mage_Die");
		animEnemy.animationCompleteDelegate = DieCompleteDelegate;
	}
	
	public void DieCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		animEnemy.color = Color.clear;
	}
	
	public void AttackCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		animEnemy.Play("Mage_Idle");
	}
}

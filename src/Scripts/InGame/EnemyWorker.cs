/*
 * Handles a pooled worker enemy that never moves on its own. OnSpawned hides it with its collider
 * off and a random facing. Update reveals it once it comes within 0.1 of the right edge and plays
 * the idle or the work clip at even odds. Unlike the warrior, it has no ground probing or gravity,
 * so Update only reveals and despawns it. SetDie starts the death clip, and Update despawns the
 * worker one second later.
 */
using UnityEngine;

public class EnemyWorker : MonoBehaviour
{
    Transform trans;

    public tk2dAnimatedSprite animEnemy;
    public Transform RayToGround1;
    public Transform RayToGround2;

    EnemyClass enemyClass;

    EnemyState enemyState = EnemyState.Idle;

    Vector3 tempVector = Vector3.zero;
    Vector3 groundedPos = Vector3.zero;

    float playerPosX;
    LayerMask layerMask;
    RaycastHit hit;
    float MaxVelocityY = 2.25f;
    float AccelerationY = 7.5f;
    float curVelX = 0.5f;
    float GroundedPosY;
    Transform groundedTransform;

    float curVelY;
    int spawnedPatternIndex;

    float randPosX;

    Component tempComp;

    float diedTime;

    void Awake()
    {
        trans = transform;
    }

    void Start()
    {
        playerPosX = -ConstVariable.halfWidth * 3.0f / 4.0f;
        layerMask = 1 << LayerMask.NameToLayer("Land");
    }

    public void OnSpawned()
    {
        enemyState = EnemyState.Spawned;

        curVelY = 0.0f;

        // Only pattern 0 exists here, so the branch below always runs.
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
    }

    void Update()
    {
        // Dead for over one second: unparent so the pooled object is not left under another
        // transform, then return it to the pool.
        if ((enemyState == EnemyState.Die) && (Time.time - diedTime > 1.0f))
        {
            trans.parent = null;
            PoolManager.Pools["Pool"].Despawn(trans);
            return;
        }

        // Past the left edge by 0.3 or below y -1: a LightningEffect child is detached before the
        // worker despawns.
        if ((trans.position.x < -ConstVariable.halfWidth - 0.3f) || (trans.position.y < -1.0f))
        {
            trans.parent = null;
            tempComp = GetComponentInChildren<LightningEffect>();
            if (tempComp != null)
            {
                tempComp.transform.parent = null;
            }

            PoolManager.Pools["Pool"].Despawn(trans);

            return;
        }

        if (enemyState == EnemyState.Spawned)
        {
            if (spawnedPatternIndex == 0)
            {
                // Reveal at the right edge; until then, Update returns without doing anything
                // else.
                if (trans.position.x < ConstVariable.halfWidth + 0.1f)
                {
                    enemyState = EnemyState.Idle;

                    animEnemy.color = Color.white;

                    collider.enabled = true;

                    if (Random.value < 0.5f)
                    {
                        animEnemy.Play("Worker_Idle");
                    }
                    else
                    {
                        animEnemy.Play("Worker_Work");
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Disables the collider at once so the worker takes no further hits; the completion delegate
    /// hides the sprite when the die clip ends.
    /// </summary>
    public void SetDie()
    {
        diedTime = Time.time;

        collider.enabled = false;

        enemyState = EnemyState.Die;

        animEnemy.Play("Worker_Die");

        animEnemy.animationCompleteDelegate = DieCompleteDelegate;
    }
    public void DieCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        animEnemy.color = Color.clear;
    }
}

/*
 * Drives a pooled warrior enemy through spawning, revealing, running or standing, falling, landing
 * and dying. OnSpawned picks a spawn pattern and hides the enemy with its collider off. Update
 * shows it once it passes that pattern's x trigger. After that, every frame it raycasts down from
 * two probes, applies capped gravity, snaps onto the ground it hit and parents itself to that land
 * object. SetDie switches to the Die state, and Update despawns the enemy one second later.
 * Leaving the view on the left or bottom also despawns it.
 */
using UnityEngine;

public class EnemyWarrior : MonoBehaviour
{
    Transform trans;

    public tk2dAnimatedSprite animEnemy;
    public Transform RayToGround1;
    public Transform RayToGround2;

    EnemyClass enemyClass = EnemyClass.Warrior;

    EnemyState enemyState = EnemyState.Idle;

    Vector3 tempVector = Vector3.zero;
    Vector3 groundedPos = Vector3.zero;

    /// <summary>
    /// Reveal threshold base that Start sets to three quarters of the half width left of centre;
    /// with halfWidth 4 it is -3.
    /// </summary>
    float playerPosX;
    LayerMask layerMask;
    RaycastHit hit;
    /// <summary>
    /// Gravity is AccelerationY units/s² and the fall speed is capped at MaxVelocityY, so from rest
    /// the cap is reached after 2.25 / 7.5 = 0.3 s.
    /// </summary>
    float MaxVelocityY = 2.25f;
    float AccelerationY = 7.5f;
    /// <summary>
    /// Horizontal speed along the enemy's own right axis, so the facing chosen in OnSpawned sets
    /// the direction.
    /// </summary>
    float curVelX = 0.5f;
    /// <summary>
    /// Height the enemy stands at when a probe finds land, or -10 when none does.
    /// </summary>
    float GroundedPosY;
    /// <summary>
    /// Last land object a probe hit; it becomes the parent on landing, so the enemy is carried
    /// along with that object.
    /// </summary>
    Transform groundedTransform;

    float curVelY;
    /// <summary>
    /// Spawn pattern that selects the reveal rule in Update and the state the enemy settles into on
    /// landing.
    /// </summary>
    int spawnedPatternIndex;

    float randPosX;

    Component tempComp;

    /// <summary>
    /// Time.time when SetDie ran; Update despawns once more than one second has passed.
    /// </summary>
    float diedTime;

    void Awake()
    {
        trans = transform;
    }

    void Start()
    {
        playerPosX = -ConstVariable.halfWidth * 3.0f / 4.0f;
        // Mask with only the Land layer set, so the ground probes ignore every other collider.
        layerMask = 1 << LayerMask.NameToLayer("Land");
    }

    /// <summary>
    /// Resets per-spawn state; pooled instances keep old field values, so everything Update reads
    /// at first is set here.
    /// </summary>
    public void OnSpawned()
    {
        enemyState = EnemyState.Spawned;

        curVelY = 0.0f;

        // Pattern 0 about 70% of the time, pattern 2 otherwise.
        if (Random.value < 0.7f)
        {
            spawnedPatternIndex = 0;
        }
        else
        {
            spawnedPatternIndex = 2;
        }
        if (spawnedPatternIndex == 0)
        {
            // Hidden and not collidable until Update reveals it.
            animEnemy.color = Color.clear;
            collider.enabled = false;

            // Pattern 0 runs at 0.25 or 0.5 units/s, facing right or left at even odds.
            if (Random.value < 0.5f)
            {
                curVelX = 0.25f;
            }
            else
            {
                curVelX = 0.5f;
            }

            if (Random.value < 0.5f)
            {
                trans.right = Vector3.right;
            }
            else
            {
                trans.right = Vector3.left;
            }
        }
        else
        {
            animEnemy.color = Color.clear;

            // Pattern 2 reveals once x drops below playerPosX plus this random 1 to 1.5 offset.
            randPosX = Random.Range(1.0f, 1.5f);

            collider.enabled = false;

            trans.right = Vector3.left;

            curVelX = 0.0f;

            if (spawnedPatternIndex == 2)
            {
                // Shifts the start along the local left axis by RunningSpeed times sqrt(2h /
                // AccelerationY), the time to fall h from one unit above the camera to the current
                // height; with h 1.875 that time is sqrt(0.5), about 0.71 s.
                trans.Translate(Vector3.left * ConstVariable.CV.RunningSpeed * Mathf.Sqrt(2.0f * (Camera.mainCamera.transform.position.y + 1 - trans.position.y) / AccelerationY));
            }
            else if (spawnedPatternIndex == 3)
            {
                trans.Translate(Vector3.left * ConstVariable.CV.RunningSpeed * 1.0f);
            }

            animEnemy.Play("Warrior_Idle");
        }
    }

    void Update()
    {
        // Unparent before despawning so the pooled object is not left under a land object.
        if ((enemyState == EnemyState.Die) && (Time.time - diedTime > 1.0f))
        {
            trans.parent = null;
            PoolManager.Pools["Pool"].Despawn(trans);
            return;
        }

        if ((trans.position.x < -ConstVariable.halfWidth - 0.3f) || (trans.position.y < -1.0f))
        {
            trans.parent = null;
            // A LightningEffect child is detached first so it is no longer part of this hierarchy
            // when it despawns.
            tempComp = GetComponentInChildren<LightningEffect>();
            if (tempComp != null)
            {
                tempComp.transform.parent = null;
            }

            PoolManager.Pools["Pool"].Despawn(trans);

            return;
        }

        // While still hidden, each pattern returns early, which skips the ground and gravity steps
        // below until the pattern's trigger is met.
        if (enemyState == EnemyState.Spawned)
        {
            if (spawnedPatternIndex == 0)
            {
                // Pattern 0 appears once it is within 0.1 of the right edge, then runs.
                if (trans.position.x < ConstVariable.halfWidth + 0.1f)
                {
                    enemyState = EnemyState.Move;

                    animEnemy.color = Color.white;

                    collider.enabled = true;

                    animEnemy.Play("Warrior_Run");
                }
                else
                {
                    return;
                }
            }
            else if (spawnedPatternIndex == 1)
            {
                if (trans.position.x < playerPosX + randPosX)
                {
                    enemyState = EnemyState.Idle;

                    animEnemy.color = Color.white;

                    collider.enabled = true;
                }
                else
                {
                    return;
                }
            }
            else if (spawnedPatternIndex == 2)
            {
                if (trans.position.x < playerPosX + randPosX)
                {
                    // Pattern 2 is lifted to one unit above the camera and unparented, then drops
                    // in the Fall state and lands in Idle.
                    enemyState = EnemyState.Fall;

                    animEnemy.color = Color.white;

                    trans.parent = null;
                    collider.enabled = true;

                    tempVector.Set(trans.position.x, Camera.mainCamera.transform.position.y + 1,
                                   trans.position.z);
                    trans.position = tempVector;
                }
                else
                {
                    return;
                }
            }
            else if (spawnedPatternIndex == 3)
            {
                if (trans.position.x < playerPosX + randPosX)
                {
                    // Pattern 3 moves on to 4 and is placed just past the left edge, one unit up,
                    // with an upward speed of 2.
                    spawnedPatternIndex++;

                    animEnemy.color = Color.white;

                    trans.parent = null;
                    collider.enabled = true;

                    tempVector.Set(-ConstVariable.halfWidth - 0.05f, trans.position.y + 1, trans.position.z);
                    trans.position = tempVector;

                    curVelY = 2.0f;
                }
                else
                {
                    return;
                }
            }
            else if (spawnedPatternIndex == 4)
            {
                // Pattern 4 skips the early returns and drifts right at 2 units/s while the
                // physics below still runs.
                trans.Translate(Vector3.right * Time.deltaTime * 2.0f);
            }
        }

        // The second probe is cast only when the first misses, so hit always holds the cast that
        // succeeded.
        if (Physics.Raycast(RayToGround1.position, Vector3.down, out hit, 1.0f, layerMask) ||
            Physics.Raycast(RayToGround2.position, Vector3.down, out hit, 1.0f, layerMask))
        {
            // Building.colliderOffsetY is subtracted from the hit point to give the standing
            // height.
            GroundedPosY = hit.point.y - Building.colliderOffsetY;
            groundedTransform = hit.transform;
        }
        else
        {
            // With no land within one unit, the floor drops far below the despawn line at y -1, so
            // the enemy falls until it is removed.
            GroundedPosY = -10.0f;
        }

        curVelY -= AccelerationY * Time.deltaTime;
        if (curVelY < -MaxVelocityY)
        {
            curVelY = -MaxVelocityY;
        }

        if (enemyState == EnemyState.Move)
        {
            // Running off an edge: more than 0.2 above the ground switches to Fall and restarts
            // vertical speed from zero.
            if (trans.position.y - GroundedPosY > 0.2f)
            {
                enemyState = EnemyState.Fall;
                curVelY = 0.0f;
            }
        }
        trans.Translate(Vector3.up * curVelY * Time.deltaTime);

        // Landing: clamp to the ground. Spawned or falling enemies settle into Run for pattern 0
        // and into Idle for the others. Because gravity keeps pulling, this clamp runs on every
        // grounded frame.
        if (trans.position.y < GroundedPosY)
        {
            groundedPos.Set(trans.position.x, GroundedPosY, trans.position.z);
            trans.position = groundedPos;

            if ((enemyState != EnemyState.Idle) && (enemyState != EnemyState.Move) && (enemyState != EnemyState.Die))
            {
                if (spawnedPatternIndex == 0)
                {
                    enemyState = EnemyState.Move;
                    animEnemy.Play("Warrior_Run");
                }
                else
                {
                    enemyState = EnemyState.Idle;
                    animEnemy.Play("Warrior_Idle");
                }

                curVelY = 0.0f;
            }

            // Parent to the land object only if the enemy has no parent yet.
            if (trans.parent == null)
            {
                trans.parent = groundedTransform;
            }
        }

        // Idle and dead enemies stay put horizontally; every other state moves at curVelX.
        if ((enemyState != EnemyState.Idle) && (enemyState != EnemyState.Die))
        {
            trans.Translate(Vector3.right * Time.deltaTime * curVelX);
        }
    }

    /// <summary>
    /// Disables the collider at once so the dying enemy takes no further hits. The die clip's
    /// completion hides the sprite, and Update despawns the enemy after one second.
    /// </summary>
    public void SetDie()
    {
        diedTime = Time.time;

        collider.enabled = false;

        enemyState = EnemyState.Die;

        animEnemy.Play("Warrior_Die");

        animEnemy.animationCompleteDelegate = DieCompleteDelegate;
    }
    public void DieCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        animEnemy.color = Color.clear;
    }
}

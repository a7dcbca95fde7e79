/*
 * Manages a pooled breakable pot. OnSpawned picks one of two looks and resets it. Update despawns
 * the pot when it leaves the view and, after the break clip finishes, fades it out and despawns
 * it. SetBreaked plays the break clip and spawns a sound and a blade effect, with a 25% chance of
 * a burning-soul effect. It then adds a combo count if combo is on and shows the score that
 * AddScore(15) returns. Update does nothing on frames flagged by isThisFrameSkip.
 */
using UnityEngine;

public class Pot : MonoBehaviour
{
    Transform trans;
    tk2dAnimatedSprite anim;

    public Transform Prefab_BreakPot;
    public Transform Prefab_BurningSoul;

    int indexKind;

    int stateIndex; // 0: not break, 1~: break

    bool isOutOfCamera;

    Color colorTemp = Color.white;

    void Awake()
    {
        trans = transform;
        anim = GetComponent<tk2dAnimatedSprite>();
    }

    void Start()
    {
    }

    public void OnSpawned()
    {
        collider.enabled = true;

        // The integer overload excludes the upper bound, so indexKind is 0 or 1 and the clips are
        // Pot0 or Pot1.
        indexKind = Random.Range(0, 2); // arg1 < arg2
        anim.Play("Pot" + indexKind);
        anim.color = Color.white;

        stateIndex = 0;

        isOutOfCamera = false;
    }

    public void OnDespawned()
    {
        // Clears the parent so a pooled pot is not left attached to whatever carried it.
        transform.parent = null;
    }

    void Update()
    {
        if (ConstVariable.CV.isThisFrameSkip)
        {
            return;
        }

        if (trans.position.x < -ConstVariable.halfWidth)
        {
            isOutOfCamera = true;
        }

        // A pot that has been past the left edge and is later found beyond the right edge is
        // despawned instead of showing again.
        if (isOutOfCamera)
        {
            if (trans.position.x > ConstVariable.halfWidth)
            {
                PoolManager.Pools["Pool"].Despawn(trans);

                return;
            }
        }

        if (trans.position.x < -ConstVariable.halfWidth - 0.2f)
        {
            PoolManager.Pools["Pool"].Despawn(trans);

            return;
        }

        if (stateIndex == 2) // break complete
        {
            colorTemp = anim.color;
            // Alpha falls 3 per second, so starting from 1 the pot is gone after about 0.33 s; the
            // next state value keeps the fade from running again.
            colorTemp.a -= Time.deltaTime * 3;
            anim.color = colorTemp;
            if (colorTemp.a <= 0.0f)
            {
                stateIndex++;
                PoolManager.Pools["Pool"].Despawn(trans);
            }
        }
    }

    public void SetBreaked()
    {
        // Repeat hits while the break clip plays are ignored.
        if (stateIndex == 1)
        {
            return;
        }

        stateIndex = 1;

        collider.enabled = false;

        anim.Play("Pot" + indexKind + "_Break");
        anim.animationCompleteDelegate = BreakCompleteDelegate;

        PoolManager.Pools["Sound"].Spawn(Prefab_BreakPot, trans.position, Quaternion.identity);

        ObjectSpawner.OS.SpawnEffectBlade(trans.position + Vector3.up * 0.1f);
        if (Random.value < 0.25f)
        {
            PoolManager.Pools["Effect"].Spawn(Prefab_BurningSoul,
                trans.position + Vector3.up * 0.065f + Vector3.forward * (-0.01f), Quaternion.identity);
        }

        if (RunnerPlayer.RP.isComboOn)
        {
            ConstVariable.CV.AddComboNum();
        }

        ObjectSpawner.OS.SpawnEffectPlusScore(trans.position + Vector3.forward * (-0.03f) + Vector3.up * 0.2f,
            ConstVariable.CV.AddScore(15.0f));
    }
    /// <summary>
    /// Called by the sprite when the break clip ends; it switches Update to the fade.
    /// </summary>
    public void BreakCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        stateIndex = 2;
    }
}

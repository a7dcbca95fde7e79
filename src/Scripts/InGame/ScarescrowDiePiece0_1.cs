/*
 * Animates one pooled death fragment that drifts left and spins for about a second. It uses the
 * negated horizontal speed, which slows to a random 0.1 to 0.3 minimum while the fragment falls
 * under capped gravity. The fragment fades from red toward white and, after 0.3 s, loses alpha. It
 * returns to the DiePiece pool after one second, when alpha drops below zero, or when it leaves
 * the view.
 */
using UnityEngine;

public class ScarescrowDiePiece0_1 : MonoBehaviour
{
    Transform trans;
    tk2dSprite sprite;

    float timer;
    float rotateSpeed;

    Vector3 vecMove = Vector3.left;

    float curVelX = 0.1f;
    float curVelY = 0.1f;
    float accelerationX = -6.0f;
    float accelerationY = -6.0f;
    float MinVelocityX = 0.2f;
    float MaxFallVelocityY = -3.0f;

    Color colorTemp = Color.white;

    void Awake()
    {
        trans = transform;
        sprite = GetComponent<tk2dSprite>();
    }

    public void OnSpawned()
    {
        timer = 0;

        // Starts red; green and blue climb 3 per second in Update, reaching white in about 0.27 s.
        colorTemp.r = 1.0f;
        colorTemp.g = 0.2f;
        colorTemp.b = 0.2f;
        colorTemp.a = 1f;
        sprite.color = colorTemp;

        curVelX = Random.Range(1.5f, 2.5f);
        // Halved to 0.75 to 1.25, slower than the rightward piece.
        curVelX *= 0.5f;

        curVelY = Random.Range(0f, 1.5f);
        MinVelocityX = Random.Range(0.1f, 0.3f);

        rotateSpeed = Random.Range(-40f, 180f);
        // Spins between 0 and 20 are multiplied by 9, and spins between -20 and 0 are doubled.
        if ((rotateSpeed > 0f) && (rotateSpeed < 20f))
        {
            rotateSpeed *= 9;
        }
        else if ((rotateSpeed < 0f) && (rotateSpeed > -20f))
        {
            rotateSpeed *= 2;
        }
    }

    void DespawnThis()
    {
        // Unparents before returning to the pool, and only while the object is still active.
        if (gameObject.active)
        {
            trans.parent = null;
            PoolManager.Pools["DiePiece"].Despawn(trans);
        }
    }

    void Update()
    {
        if ((trans.position.x < -ConstVariable.halfWidth - 0.3f) || (trans.position.y < -1.0f))
        {
            DespawnThis();
            return;
        }

        timer += Time.deltaTime;
        if (timer > 1.0f || sprite.color.a < 0.0f)
        {
            DespawnThis();
            return;
        }

        curVelX += Time.deltaTime * accelerationX;
        // Decelerates 6 units/s² down to MinVelocityX.
        if (curVelX < MinVelocityX)
        {
            curVelX = MinVelocityX;
        }

        curVelY += Time.deltaTime * accelerationY;
        if (curVelY < MaxFallVelocityY)
        {
            curVelY = MaxFallVelocityY;
        }

        // Negated so the piece moves left; with curVelX 1.0 the x speed is -1.0.
        vecMove.Set(-curVelX, curVelY, 0f);

        if (timer < 0.3f)
        {
            // The extra +1 in the first 0.3 s nearly cancels the leftward speed: -1.0 becomes 0,
            // and -0.75 becomes 0.25.
            vecMove.Set(vecMove.x + 1f, curVelY, 0f);
        }

        trans.Translate(Time.deltaTime * vecMove);
        // Unlike the rightward piece, rotateSpeed is applied unnegated.
        trans.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed);

        colorTemp = sprite.color;
        colorTemp.g += Time.deltaTime * 3;
        colorTemp.b += Time.deltaTime * 3;
        if (timer > 0.3f)
        {
            colorTemp.a -= Time.deltaTime * 1;
        }
        sprite.color = colorTemp;
    }
}

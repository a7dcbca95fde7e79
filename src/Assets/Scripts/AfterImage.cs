/*
 * Makes a fading copy of the player's current sprite frame, taken from the "Effect" pool. On spawn
 * it copies the player animation's sprite id and, in bloody mode, a blood tint. Each frame it then
 * lowers alpha by 4 per second and despawns once alpha reaches zero, so a copy that starts at 0.8
 * lasts about 0.2 s.
 */
using UnityEngine;

public class AfterImage : MonoBehaviour {

    private tk2dSprite sprite;

    public Color colorBlood = new Color(0.90625f, 0.22f, 0.22f, 0.8f);

    private Color colorTemp;
    private bool isBloodyMode;

    void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
    }
	// Use this for initialization
	void Start () {
	
	}
    public void OnSpawned()
    {
        // Moves the copy 0.01 along z so it does not share the player sprite's depth.
        transform.Translate(Vector3.forward * 0.01f);
        sprite.spriteId = RunnerPlayer.RP.animPlayer.spriteId;
        if(RunnerPlayer.RP.isBloodyMode)
        {
            colorTemp = colorBlood;
            // The blood colour is forced to 0.8 alpha. Outside bloody mode the sprite keeps
            // whatever colour it already had.
            colorTemp.a = 0.8f;
            sprite.color = colorTemp;
        }
    }
	// Update is called once per frame
	void Update () {
        colorTemp = sprite.color;
        if(RunnerPlayer.RP.isBloodyMode)
        {
            colorTemp.a -= Time.deltaTime * 4f;
        }
        else
        {
            colorTemp.a -= Time.deltaTime * 4f;
        }
        sprite.color = colorTemp;
        if(sprite.color.a <= 0f)
        {
            PoolManager.Pools["Effect"].Despawn(transform);
        }
	}
}

/*
 * Shows a pooled hit flash whose alpha restarts at 1 on spawn and falls by 4 per second. It
 * returns to the pool named by PoolName after about 0.25 s.
 */
using UnityEngine;

public class EffectHitSprite : MonoBehaviour {

    private tk2dSprite sprite;

    Color colorTemp = Color.white;

    public string PoolName;
    
	// Use this for initialization
	void Awake () {
        sprite = GetComponent<tk2dSprite>();
	}
	public void OnSpawned()
    {
        colorTemp = sprite.color;
        colorTemp.a = 1f;
        sprite.color = colorTemp;
    }
	// Update is called once per frame
	void Update () {
        colorTemp.a -= Time.deltaTime * 4f;
        sprite.color = colorTemp;
        if(colorTemp.a <= 0f && gameObject.active == true)
        {
            PoolManager.Pools[PoolName].Despawn(transform);
        }
	}
}

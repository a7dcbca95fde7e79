/*
 * Shows a pooled ghost sprite that resets to full alpha on spawn, drifts right at 0.2 units per
 * second and loses 1.2 alpha per second. It returns to the "Effect" pool after about 0.83 s.
 */
using UnityEngine;

public class BlindAfterImage : MonoBehaviour {

    Transform trans;
    tk2dSprite sprite;
    Color colorTemp = Color.white;

    void Awake()
    {
        trans = transform;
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
        trans.Translate(Vector3.right * Time.deltaTime * 0.2f);
        colorTemp = sprite.color;
        colorTemp.a -= Time.deltaTime * 1.2f;
        sprite.color = colorTemp;
        if(sprite.color.a <= 0f)
        {
            PoolManager.Pools["Effect"].Despawn(trans);
        }
	}
}

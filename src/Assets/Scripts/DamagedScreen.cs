/*
 * Runs a singleton damage flash. SetEffectOn shows the sprite white at alpha 0.8. Update lowers
 * alpha by 5 per second and deactivates the sprite object once transparent, about 0.16 s later.
 */
using UnityEngine;

public class DamagedScreen : MonoBehaviour {

    public static DamagedScreen DS;

    public tk2dSprite sprite;

    Color colorTemp = Color.white;

    float colorChangeSpeed = 5f;

    bool isEffectOn;

    void Awake()
    {
        DS = this;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(isEffectOn)
        {
            colorTemp.a -= Time.deltaTime * colorChangeSpeed;
            sprite.color = colorTemp;
            if(colorTemp.a <= 0f)
            {
                isEffectOn = false;
                sprite.gameObject.active = false;
            }
        }
	}

    public void SetEffectOn()
    {
		// Without an assigned sprite the call does nothing.
		if(sprite == null)
		{
			return;
		}
		sprite.gameObject.active = true;
        isEffectOn = true;
        colorTemp = Color.white;
        colorTemp.a = 0.8f;
        sprite.color = colorTemp;
    }
}

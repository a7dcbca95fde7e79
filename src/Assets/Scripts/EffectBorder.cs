/*
 * Flashes a singleton border with one shared colour across every sprite in the array. SetEffectOn
 * starts white at alpha 0.5, and SetRedEffectOn starts red at 0.8. Update fades alpha by 4 per
 * second, so the flashes end after about 0.125 s and 0.2 s; a new call restarts the fade.
 */
using UnityEngine;

public class EffectBorder : MonoBehaviour {

    public static EffectBorder EB;

    public tk2dSprite[] sprites;

    Color colorTemp = Color.white;

    bool isEffectOn;

    void Awake()
    {
        EB = this;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(isEffectOn)
        {
            colorTemp.a -= Time.deltaTime * 4f;
            for(int i=0; i<sprites.Length; i++)
            {
                sprites[i].color = colorTemp;
            }
            if(colorTemp.a <= 0f)
            {
                isEffectOn = false;
            }
        }
	}

    public void SetEffectOn()
    {
		// Only the first array slot is checked, and SetRedEffectOn checks nothing.
		if(sprites == null || sprites[0] == null)
			return;
		
		isEffectOn = true;
        colorTemp = Color.white;
        colorTemp.a = 0.5f;
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].color = colorTemp;
        }
    }

    public void SetRedEffectOn()
    {
        isEffectOn = true;
        colorTemp = Color.red;
        colorTemp.a = 0.8f;
        for(int i=0; i<sprites.Length; i++)
        {
            sprites[i].color = colorTemp;
        }
    }
}

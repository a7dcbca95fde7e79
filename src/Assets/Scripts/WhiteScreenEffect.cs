/*
 * SetEffectOn, reached through the static st, shows a white sprite at alpha 0.15. Update then
 * fades it at 4 per second, about 0.04 s, hides it and idles.
 */
using UnityEngine;

public class WhiteScreenEffect : MonoBehaviour {
	
	public tk2dSprite sprite;
	GameObject goSprite;
	int stateIndex;
	Color colorTemp = Color.white;
	
	public static WhiteScreenEffect st;
	
	void Awake(){
		st = this;
		goSprite = sprite.gameObject;
	}
	
	void Start () {
		goSprite.active = false;
	}
	
	void Update () {
		
		
		if(stateIndex ==2){
			colorTemp.a -= Time.deltaTime * 4;
			sprite.color = colorTemp;
			if(colorTemp.a<= 0){
				stateIndex = stateIndex+1;
				goSprite.active = false;
			}
		}
	}
	
	public void SetEffectOn(){
		stateIndex = 2;
		goSprite.active = true;
		colorTemp = Color.white;
		colorTemp.a = 0.15f;
		sprite.color = colorTemp;
	}
}

/*
 * Shows a credits popup with a sprite that fades in and out. OpenPopUp moves it to local
 * (0,0,-0.1), plays "Open" and sets the sprite alpha to 0. Update then moves to state 2 on the
 * next frame and raises alpha at 1.5 per second, about 0.67 s, resting in state 3 once full.
 * ClosePopUp sets alpha to 1, fades it down in state 4 and plays "Close". Its complete delegate
 * parks the popup at x = -10000.
 */
using UnityEngine;

public class PopUpCredit : MonoBehaviour {
	public tk2dAnimatedSprite anim;
	public tk2dSprite sprite;
	public int			stateIndex;
	private float		timer;
	private Vector3		vecTemp	= Vector3.zero;
	private Color		colorTemp	= Color.white;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(stateIndex == 1)
		{
			timer	+= Time.deltaTime;
			// Passes on the first frame with a positive deltaTime, so state 1 lasts one frame.
			if(timer > 0.0f)
				++stateIndex;
		}
		
		else if(stateIndex == 2)
		{
			colorTemp	= sprite.color;
			colorTemp.a		+= Time.deltaTime * 1.5f;
			sprite.color	= colorTemp;
			if(colorTemp.a >= 1.0f)
				++stateIndex;
		}
		else if(stateIndex == 3)
			;
		else if(stateIndex == 4)
		{
			colorTemp	= sprite.color;
			colorTemp.a		-= Time.deltaTime * 1.5f;
			sprite.color	= colorTemp;
			if(colorTemp.a <= 0.0f)
				++stateIndex;
		}
	}
	
	public void OpenPopUp()
	{
		stateIndex	= 1;
		timer		= 0.0f;
		vecTemp.Set(0f,0f, -0.1f);
		transform.localPosition = vecTemp;
		anim.Play("Open");
		anim.animationCompleteDelegate = OpenCompleteDelegate;
		
		colorTemp		= Color.white;
		colorTemp.a		= 0.0f;
		sprite.color	= colorTemp;
	}
	
	public void ClosePopUp()
	{
		stateIndex	= 4;
		timer		= 0.0f;
		
		anim.Play("Close");
		anim.animationCompleteDelegate = CloseCompleteDelegate;	
		
		colorTemp				= Color.white;
		sprite.color			= colorTemp;
		
	}
	
	public void OpenCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
	}
	public void CloseCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		vecTemp.Set(-10000f,0f,0f);
		transform.localPosition	= vecTemp;
	}
}

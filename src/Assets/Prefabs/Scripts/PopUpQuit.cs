/*
 * Runs a quit confirmation popup with No and Yes buttons, fading its sprite at 2 per second, about
 * 0.5 s. OpenPopUp acts as a toggle: state 3 closes, states 2 and 4 are ignored, and any other
 * state opens. The buttons are placed only when "Open" completes and are parked at -10000 when
 * closing starts. ClosePopUpAndQuit swaps the close completion so that the end of "Close" parks
 * the popup and calls Application.Quit.
 */
using UnityEngine;

public class PopUpQuit : MonoBehaviour {
	public tk2dAnimatedSprite	anim;
	public tk2dSprite sprite;
	public Transform transNoButton;
	public Transform transYesButton;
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
			if(timer > 0.0f)
				++stateIndex;
		}
		
		else if(stateIndex == 2)
		{
			colorTemp		= sprite.color;
			colorTemp.a		+= Time.deltaTime * 2f;
			sprite.color	= colorTemp;
			if(colorTemp.a >= 1.0f)
				++stateIndex;
		}
		else if(stateIndex == 3)
			;
		else if(stateIndex == 4)
		{
			colorTemp		= sprite.color;
			colorTemp.a		-= Time.deltaTime * 2f;
			sprite.color	= colorTemp;
			if(colorTemp.a <= 0.0f)
				++stateIndex;
		}
	}
	
	public void OpenPopUp()
	{
		if(stateIndex == 3)// opened
		{
			ClosePopUp();
			
			return;
		}
		else if(stateIndex == 2 || stateIndex == 4)
		{
			// Presses during a fade are ignored so a running transition is not restarted.
			return;
		}

		stateIndex	= 1;
		timer		= 0.0f;
		vecTemp.Set(0f,0f, -0.1f);
		transform.localPosition = vecTemp;
		anim.Play("Open");
		anim.animationCompleteDelegate = OpenCompleteDelegate;
		
		colorTemp		= Color.white;
		colorTemp.a		= 0.0f;
		sprite.color	= colorTemp;


		SoundManager.SM.Rollpaper.Play();
	}
	
	public void ClosePopUp()
	{
		stateIndex	= 4;
		timer		= 0.0f;
		
		vecTemp.Set(-10000.0f,0, 0);
		transNoButton.localPosition	= vecTemp;
		transYesButton.localPosition= vecTemp;
		
		anim.Play("Close");
		anim.animationCompleteDelegate = CloseCompleteDelegate;	
		
		colorTemp				= Color.white;
		sprite.color			= colorTemp;
		
	}
	
	public void OpenCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		// The No and Yes buttons get fixed local positions inside the opened popup.
		vecTemp.Set(0.3392481f, -0.113083f,  -0.01f);
		transNoButton.localPosition	= vecTemp;
		vecTemp.Set(0.5793766f, -0.113083f,  -0.01f);
		transYesButton.localPosition = vecTemp;

		anim.Play("Opened");
		// Cleared so that the end of "Opened" does not call OpenCompleteDelegate again and replay
		// the clip.
		anim.animationCompleteDelegate = null;
	}

	public void CloseCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		vecTemp.Set(-10000f,0f,0f);
		transform.localPosition	= vecTemp;
	}
	
	public void CloseAndQuitCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		vecTemp.Set(-10000f,0f,0f);
		transform.localPosition	= vecTemp;

		Application.Quit();
	}
	
	public void ClosePopUpAndQuit()
	{
		ClosePopUp();
		// Must come after ClosePopUp, which assigns CloseCompleteDelegate itself.
		anim.animationCompleteDelegate = CloseAndQuitCompleteDelegate;
	}
}

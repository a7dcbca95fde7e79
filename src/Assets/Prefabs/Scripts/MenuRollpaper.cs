/*
 * Opens and closes a rollpaper menu when this object's collider is clicked. It plays an "Open" or
 * "Close" animation and staggers the menu icons in or out, one every term (0.04 s). In Update,
 * states 1–5 place icons 0–4 in turn and state 6 rests open. States 7–11 park icons 4 down to 0 at
 * x = -10000, and 12 rests closed. isToggling blocks clicks until the animation's complete
 * delegate, or ListButton through SetIsTogglingFalse, clears it. SetClose runs the close path from
 * code.
 */
using UnityEngine;
using System.Collections;

public class MenuRollpaper : MonoBehaviour {
	public tk2dAnimatedSprite animRollpapaer;
	public bool 			isToggling;
	public 	bool			isButtonOn;
	public	int			stateIndex;
	private float		timer;
	public Camera viewCamera;
	public Transform[]		transMenuIcons;
	private float		halfwidth	= 320.0f;
	private	float		term		= 0.04f;
	private	Vector3		vecTemp		= Vector3.zero;
	private	float		startX		= 130.0f; 
	/// <summary>
	/// Icon k is placed at (startX + gap*k)/halfwidth: 130/320 = 0.40625 for icon 0, 226/320 =
	/// 0.70625 for icon 1 and 514/320 = 1.60625 for icon 4.
	/// </summary>
	private	float		gap			= 96.0f;
	// Use this for initialization
	void Start () {
		// Without an assigned camera, walks up the parents to the first one with a camera and
		// falls back to Camera.main.
		if(viewCamera == null)
		{
			Transform parent = this.transform;
			while (parent && parent.camera == null) parent = parent.parent;
			if (parent && parent.camera != null) 
			{
				viewCamera = parent.camera;
			}
			if (viewCamera == null) viewCamera = Camera.main;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(stateIndex	== 0)
			;
		else if(stateIndex	== 1)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				timer		= 0.0f;
				++stateIndex;
				// Icon 0 uses startX alone, while states 2–5 add gap*(stateIndex-1) for icons 1–4.
				vecTemp.Set(startX/halfwidth, transMenuIcons[0].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[0].localPosition		= vecTemp;
			}
		}
		else if(stateIndex	== 2)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				vecTemp.Set((startX +gap*(stateIndex -1)  )/halfwidth, transMenuIcons[1].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[1].localPosition		= vecTemp;
				timer	= 0.0f;
				++stateIndex;

			}
		}
		else if(stateIndex	== 3)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				vecTemp.Set((startX + gap*(stateIndex -1)  )/halfwidth, transMenuIcons[2].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[2].localPosition		= vecTemp;
				timer	= 0.0f;
				++stateIndex;
			}
		}
		else if(stateIndex	== 4)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				vecTemp.Set((startX + gap*(stateIndex -1)  )/halfwidth, transMenuIcons[3].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[3].localPosition		= vecTemp;
				timer	= 0.0f;
				++stateIndex;
			}
		}
		else if(stateIndex	== 5)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				vecTemp.Set((startX + gap*(stateIndex -1)  )/halfwidth, transMenuIcons[4].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[4].localPosition		= vecTemp;
				timer	= 0.0f;
				++stateIndex;
			}
		}
		else if(stateIndex	== 6)
			;
		else if(stateIndex	== 7)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				timer		= 0.0f;
				++stateIndex;
				// Closing parks icons in reverse order, last icon first, off to the left.
				vecTemp.Set(-10000,transMenuIcons[4].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[4].localPosition		= vecTemp;
			}
		}
		else if(stateIndex	== 8)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				timer		= 0.0f;
				++stateIndex;
				vecTemp.Set(-10000,transMenuIcons[3].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[3].localPosition		= vecTemp;
			}
		}
		else if(stateIndex	== 9)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				timer		= 0.0f;
				++stateIndex;
				vecTemp.Set(-10000,transMenuIcons[2].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[2].localPosition		= vecTemp;
			}
		}
		else if(stateIndex	== 10)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				timer		= 0.0f;
				++stateIndex;
				vecTemp.Set(-10000,transMenuIcons[1].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[1].localPosition		= vecTemp;
			}
		}
		else if(stateIndex	== 11)
		{
			timer	+= Time.deltaTime;
			if(timer >= term)
			{
				timer		= 0.0f;
				++stateIndex;
				vecTemp.Set(-10000,transMenuIcons[0].localPosition.y,transMenuIcons[0].localPosition.z);
				transMenuIcons[0].localPosition		= vecTemp;
			}
		}
		
		// Clicks are ignored while loading or while StartProducing.SP.stateIndex is not 0. The
		// icon steps above still run.
		if(ConstVariable.CV.systemState	== SystemState.Loading)
			return;

		if(StartProducing.SP.stateIndex != 0)
			return;

		if (Input.GetMouseButtonDown(0)) {
			Ray ray = viewCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// Only a hit on this object's own collider counts, so any collider in front of it
			// blocks the click.
			if (Physics.Raycast (ray, out hit, 1e8f) && hit.collider == this.collider) {
				StartCoroutine(coHandleButtonPressByMouseClick ());
			}
		}
	}
	
	/// <summary>
	/// All work happens before the first yield; yield return 0 only ends the coroutine a frame
	/// later.
	/// </summary>
	IEnumerator coHandleButtonPressByMouseClick()
	{
		if(isToggling)
			yield break;
		
		isToggling 			= true;
		
		if(isButtonOn)
		{
			stateIndex				= 7;
			timer					= 0.0f;
			animRollpapaer.Play("Close");
			animRollpapaer.animationCompleteDelegate = RollpaperCompleteDelegate;
		}
		else
		{
			stateIndex				= 1;
			timer					= 0.0f;
			animRollpapaer.Play("Open");
			animRollpapaer.animationCompleteDelegate = RollpaperCompleteDelegate;
			// The sound plays only when opening.
			SoundManager.SM.Rollpaper.Play();
		}
		
		// Flipped after the branch, so isButtonOn reflects the state being moved to.
		isButtonOn  			= !isButtonOn;
		
		yield return 0;
	}
	
	public void RollpaperCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		SetIsTogglingFalse();
		
	}
	public void SetIsTogglingFalse()
	{
		isToggling	= false;
	}
	
	public void SetClose()
	{
		isToggling				= true;
		animRollpapaer.Play("Close");
		animRollpapaer.animationCompleteDelegate = RollpaperCompleteDelegate;
		isButtonOn				= false;
		// Restarts the close sequence and sets isToggling even if the menu is already closed.
		stateIndex				= 7;
		timer					= 0.0f;
		
	}
}

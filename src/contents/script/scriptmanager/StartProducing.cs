/*
 * Runs the main menu's title and play button. InitMainMenu shows and resets them. A click on this
 * object's collider calls PlayProducing. Update then waits briefly, fades everything out and hands
 * over to play through ConstVariable.CV.SetMainMenuToPlay. stateIndex drives this: 0 waiting, 2
 * press animation, 3 fading, 4 finished. Any value above 0 blocks new presses until InitMainMenu
 * sets it back to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartProducing : MonoBehaviour {
	public static StartProducing SP;
	
	public Camera viewCamera;
	public tk2dAnimatedSprite animPlayButton;
	public tk2dAnimatedSprite animTitle;

	public MenuRollpaper scriptRollpaper;
	private Transform[] rpChildren;
	public tk2dAnimatedSprite animRollpaper;

	public tk2dSprite spriteTitle;
	public Transform transMainAnchor;
	private Transform[] mainChildren;

	[HideInInspector]
	public int stateIndex;
	private float timer;

	private Color colorTemp = Color.white;
	private Vector3 vecTemp = Vector3.zero;

	void Awake()
	{
		SP = this;
		// GetComponentsInChildren includes the root itself. Without the includeInactive flag it
		// skips inactive objects, so these lists hold only what is active at Awake.
		rpChildren = scriptRollpaper.GetComponentsInChildren<Transform>();
		mainChildren = transMainAnchor.GetComponentsInChildren<Transform>();
	}

	// Use this for initialization
	void Start () {
		// Walks up the parent chain looking for a camera and falls back to the main camera.
		if (viewCamera == null)
		{
			Transform hit = transform;
			while (hit && hit.camera == null)
				hit = hit.parent;
			if (hit && hit.camera)
				viewCamera = hit.camera;
			if (viewCamera == null)
				viewCamera = Camera.main;
		}
	}

	public void InitMainMenu()
	{
		stateIndex = 0;
		animPlayButton.gameObject.active = true;
		animTitle.gameObject.active = true;
		spriteTitle.gameObject.active = true;
		foreach(Transform child in rpChildren)
		{
			child.gameObject.active = true;
		}
		foreach(Transform child in mainChildren)
		{
			child.gameObject.active = true;
		}

		// The fade-out parks everything at x = -10; this puts it back at the origin at full
		// opacity.
		vecTemp = Vector3.zero;
		animPlayButton.transform.localPosition = vecTemp;
		animTitle.transform.localPosition = vecTemp;
		spriteTitle.transform.localPosition = vecTemp;
		scriptRollpaper.transform.localPosition = vecTemp;
		colorTemp = Color.white;
		animPlayButton.color = colorTemp;
		animTitle.color = colorTemp;
		spriteTitle.color = colorTemp;
		animRollpaper.color = colorTemp;

		animPlayButton.Play("PlayButton");
		// The title animation starts one second after the play button's animation.
		StartCoroutine(PlayTitleAnim());
	}

	private IEnumerator PlayTitleAnim()
	{
		yield return new WaitForSeconds(1f);
		animTitle.Play("Title_Play");
	}
	
	// Update is called once per frame
	void Update () {

		if(stateIndex == 1)
		{
		}
		else if(stateIndex == 2) // plays a few frames
		{
			timer += Time.deltaTime;
			// Gives the pressed-button animation 0.2 seconds before the fade starts.
			if(timer > 0.2f)
			{
				stateIndex ++;
			}
		}
		else if(stateIndex == 3) // fade out
		{
			// The play button's alpha drives all four sprites. At 1.5 per second, a full fade
			// takes about 0.67 seconds.
			colorTemp = animPlayButton.color;
			colorTemp.a -= Time.deltaTime*1.5f;
			animPlayButton.color = colorTemp;
			animTitle.color = colorTemp;
			spriteTitle.color = colorTemp;
			animRollpaper.color = colorTemp;

			if(colorTemp.a <= 0)
			{
				stateIndex ++;
				vecTemp.Set(-10,0,0);
					// turn off playbutton and title
				animPlayButton.transform.localPosition = vecTemp;
				animTitle.transform.localPosition = vecTemp;
				spriteTitle.transform.localPosition = vecTemp;
				scriptRollpaper.transform.localPosition = vecTemp;
				animTitle.Play("Title_Empty");
				animPlayButton.gameObject.active = false;
				animTitle.gameObject.active = false;
				spriteTitle.gameObject.active = false;

				foreach(Transform child in rpChildren)
				{
					child.gameObject.active = false;
				}
				foreach(Transform child in mainChildren)
				{
					child.gameObject.active = false;
				}

				ConstVariable.CV.SetMainMenuToPlay();
			}
		}

		// Clicks are ignored while loading, and the ray must hit this object's own collider.
		if(ConstVariable.CV.systemState != SystemState.Loading)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 100000000) && hit.collider == collider)
				{
					PlayProducing();
				}
			}
		}
	}

	public void PlayProducing()
	{
		// The press is ignored while the roll paper is animating or a press is already under way.
		if(scriptRollpaper.isToggling || stateIndex > 0)
			return;
		if (scriptRollpaper.isButtonOn)
		{
			// An open roll paper is closed before the fade starts.
			scriptRollpaper.SetClose();
		}
		stateIndex = 2;
		timer = 0;
		animPlayButton.Play("PlayButton_Play");
		colorTemp = Color.white;

		SoundManager.SM.PlayButton.Play ();
	}
}

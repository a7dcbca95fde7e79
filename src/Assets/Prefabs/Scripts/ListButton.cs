/*
 * Slides this object along world x between a rest position of -448 and an open position of 0 as a
 * toggle. PushDownListButton starts a slide only from one of the two resting states, so presses
 * made mid-slide are ignored. Update moves the object at MoveSpeed units per second and clamps it
 * at the end. On arrival it calls toggleScript.SetIsTogglingFalse so the paired menu accepts input
 * again. The state starts as Normal, the enum default.
 */
using UnityEngine;

public class ListButton : MonoBehaviour {
	private enum ListButtonState
	{
		Normal,
		PoppingUp,
		PoppedUp,
		PopingDown
	}

	private Transform		trans;
	public MenuRollpaper toggleScript;
	
	ListButtonState	buttonState;
	private	Vector3			tempVector;
	
	public float	MoveSpeed = 800.0f;
	// Use this for initialization
	void Start () {
		trans		= transform;
	}
	
	// Update is called once per frame
	void Update () {
		switch(buttonState)
		{
		case ListButtonState.Normal :
			break;
		case ListButtonState.PoppingUp :
			// Translate moves along the object's own axes, while the stop test reads world x.
			trans.Translate(Vector3.right * Time.deltaTime * MoveSpeed);
			if(trans.position.x > 0)
			{
				tempVector.Set(0,trans.position.y, trans.position.z);
				trans.position	= tempVector;
				buttonState	= ListButtonState.PoppedUp;
				toggleScript.SetIsTogglingFalse();
			}
			break;
		case ListButtonState.PoppedUp :
			break;
		case ListButtonState.PopingDown :
			trans.Translate(Vector3.left * Time.deltaTime * MoveSpeed);
			// Snaps back to exactly -448 so that the next slide starts from the same place.
			if(trans.position.x < -448 )
			{
				tempVector.Set(-448,trans.position.y, trans.position.z);
				trans.position	= tempVector;
				buttonState	= ListButtonState.Normal;
				toggleScript.SetIsTogglingFalse();
			}
			break;
		}
	}
	

	public void PushDownListButton()
	{
		switch(buttonState)
		{
		case ListButtonState.Normal :
			buttonState		= ListButtonState.PoppingUp;
			break;
		case ListButtonState.PoppingUp :
			break;
		case ListButtonState.PoppedUp :
			buttonState		= ListButtonState.PopingDown;
			break;
		case ListButtonState.PopingDown :
			break;
		}
	}
}

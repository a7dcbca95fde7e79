/*
 * Acts as a press-and-release button in the MainMenu state. A click on its collider sends
 * messageName_Down to targetObject and plays a sound. A coroutine then follows the held pointer,
 * and releasing while still over the collider sends messageName_Up with its own sound. Dragging
 * off the button and back on makes the release count again.
 */
using UnityEngine;
using System.Collections;

public class StartButtonLastWolf : MonoBehaviour {
	public Camera viewCamera;
	
	public string messageName_Down = string.Empty;
	public string messageName_Up = string.Empty;
	
	public AudioClip buttonDownSound;
	public AudioClip buttonUpSound;
	
	public GameObject targetObject;
	// Use this for initialization
	void Start () {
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
		
		// If there is no collider, a box collider with a z extent of 0.2 is added, so the raycast
		// has something to hit.
		if(collider == null)
		{
			BoxCollider tempCollider = gameObject.AddComponent<BoxCollider>();
			Vector3 extent = tempCollider.extents;
			extent.z = 0.2f;
			tempCollider.extents = extent;
		}
	}
	
	private void PlaySound(AudioClip source)
	{
		// Plays only when this object has an AudioSource and a clip is given.
		if(audio && source)
		{
			audio.PlayOneShot(source);
		}
	}
	/// <summary>
	/// True while a press coroutine runs, so a second click cannot start another one.
	/// </summary>
	bool buttonDown = false;
	
	// Update is called once per frame
	void Update () {
		// The inner if is the body of this one, so clicks only count in the MainMenu state.
		if(ConstVariable.CV.systemState == SystemState.MainMenu)
		if(!buttonDown && Input.GetMouseButtonDown(0))
		{
			Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100000000) && hit.collider == collider)
			{
				StartCoroutine(coHandleButtonPressByMouseClick());
			}
		}
	}
	
	private IEnumerator coHandleButtonPressByMouseClick()
	{
		buttonDown = true;
		bool buttonPressed = true;
		if (targetObject && messageName_Down != string.Empty)
		{
			targetObject.SendMessage(messageName_Down);
		}
		PlaySound(buttonDownSound);
		while (Input.GetMouseButton(0))
		{
			bool colliderHit = false;
			Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			colliderHit = collider.Raycast(ray, out hitInfo, 100000000);
			if (buttonPressed && !colliderHit)
			{
				buttonPressed = false;
			}
			else if (!buttonPressed && colliderHit)
			{
				buttonPressed = true;
			}
			// Checks again once per frame until the button is released.
			yield return 0;
		}
		if (buttonPressed && targetObject && messageName_Up != string.Empty)
		{
			targetObject.SendMessage(messageName_Up);
			PlaySound(buttonUpSound);
		}
		buttonDown = false;
	}
}

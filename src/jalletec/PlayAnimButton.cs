/*
 * Finds a camera by walking up the parent chain, falling back to the main camera. On each
 * left-click it casts a ray from the pointer and tests whether it hits this object's own collider.
 */
using UnityEngine;

public class PlayAnimButton : MonoBehaviour {
	
	public Camera viewCamera;
	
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
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100000000) && hit.collider == collider)
			{
			}
		}
	}
}

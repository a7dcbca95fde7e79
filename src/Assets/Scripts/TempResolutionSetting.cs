/*
 * Stretches the x scale by halfWidth/1.5, then deactivates the object.
 */
using UnityEngine;

public class TempResolutionSetting : MonoBehaviour {

	void Start () {
		transform.localScale = new Vector3(ConstVariable.halfWidth / 1.5f, 1f, 1f);
		gameObject.active = false;
	}
	
	void Update () {
	}
}

using UnityEngine;

public class BgLower : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    // Accessing renderer.material gives this object its own material copy, so the tint does
	    // not affect the shared one.
	    renderer.material.color = new Color(0.6328125f, 0.73046875f, 0.76171875f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class SpriteTest : MonoBehaviour {

	tk2dSprite sprite;
	Bounds bounds;
	
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		// Bounds are read once; later sprite changes are not reflected.
		bounds = sprite.GetBounds();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

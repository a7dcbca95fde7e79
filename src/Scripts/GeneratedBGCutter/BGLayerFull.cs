/*
 * Scrolls a background layer left at the running speed times relativeSpeed, moving only once
 * updateTime has passed, and wraps it right when it passes -3.5625.
 */
using UnityEngine;

public class BGLayerFull : MonoBehaviour
{
	private Transform trans;
	
	public float relativeSpeed = 1f;
	
	float lastUpdateTime;
	public float updateTime = 0.022f;
	float realDeltaTime;
	
	// Use this for initialization
	void Start ()
	{
		trans = transform;
		lastUpdateTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time - lastUpdateTime < updateTime)
			return;
		
		realDeltaTime = Time.time - lastUpdateTime; 
		lastUpdateTime = Time.time;

		trans.Translate(Vector3.left * realDeltaTime * ConstVariable.CV.RunningSpeed * relativeSpeed, Space.World);
		if (trans.position.x < -3.5625f)
		{
			// The shift is twice the threshold, so a layer at -3.6 jumps to 3.525.
			trans.Translate(Vector3.right * 7.125f);
		}
	}
}

/*
 * Moves a pooled snowflake down and left each frame, and returns it to the "Snows" pool once it is
 * left of -halfWidth or below y -0.5.
 */
using UnityEngine;

public class Snow : MonoBehaviour {

	Transform trans;

	public float hSpeed = 1.5f;
	public float vSpeed = 1.5f;
	public float relativeVSpeed = 1f;
	public float SpeedRate = 1f;
		
	void Awake()
	{
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () { 
	
		if( trans.position.x < -ConstVariable.halfWidth || trans.position.y < -0.5f)
		{
			PoolManager.Pools["Snows"].Despawn( trans);
		}

		trans.Translate( ( Vector3.down * vSpeed + Vector3.left * hSpeed) * Time.deltaTime);

	}

	void OnEnable()
	{
		// Rerolled on every enable, so the 1.5 defaults are replaced before the first Update.
		hSpeed = Random.Range(0.1f, 0.2f) * SpeedRate;
		vSpeed = Random.Range(0.1f, 0.2f) * SpeedRate;
	}

}

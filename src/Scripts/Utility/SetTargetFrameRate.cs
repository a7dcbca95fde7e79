/*
 * Sets Application.targetFrameRate to TargetFrameRate at start, but only when IsSetTargetFrameRate
 * is ticked.
 */
using UnityEngine;

public class SetTargetFrameRate : MonoBehaviour
{
	public bool IsSetTargetFrameRate;
	public int TargetFrameRate = 60;
	
	// Use this for initialization
	void Start ()
	{
		if (IsSetTargetFrameRate)
		{
			Application.targetFrameRate = TargetFrameRate;
		}
	}
}

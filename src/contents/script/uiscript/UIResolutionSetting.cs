/*
 * Once at Start, and also in the editor, pins the object's local x to the left edge, the centre or
 * the right edge at ConstVariable.halfWidth, keeping y and z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIResolutionSetting : MonoBehaviour {

	private Transform trans;
	public enum AnchorH
	{
		Left,
		Center,
		Right
	}
	public AnchorH anchorH;
	public float OffsetX;

	private float halfheight = 320f;
	private Vector3 vecTemp = Vector3.zero;

	// Use this for initialization
	void Awake () {
		trans = transform;
	}

	// Use this for initialization
	void Start () {
		SetAnchorPos();
	}

	void Update () {
	}

	void SetAnchorPos()
	{
		if(anchorH == AnchorH.Left)
		{
			// OffsetX is divided by 320, so an OffsetX of 160 shifts the object by 0.5.
			vecTemp.Set(-ConstVariable.halfWidth+OffsetX/halfheight, trans.localPosition.y, trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
		else if(anchorH == AnchorH.Center)
		{
			vecTemp.Set(0+OffsetX/halfheight, trans.localPosition.y, trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
		else if(anchorH == AnchorH.Right)
		{
			vecTemp.Set(ConstVariable.halfWidth+OffsetX/halfheight, trans.localPosition.y, trans.localPosition.z);
			trans.localPosition = vecTemp;
		}
	}
}

/*
 * Moves a background layer vertically with the camera. Its offset is the camera's y movement since
 * Start times RelativePosY, applied only while it stays below the starting height. Example:
 * RelativePosY 0.5 and the camera 2 below its start gives y = start - 1; any result at or above
 * start is not applied.
 */
using UnityEngine;

public class BGLayerVerticalMove : MonoBehaviour {

    Transform trans;

    Transform transMainCam;
    
    public float RelativePosY;

    Vector3 pos = Vector3.zero;

    float startPosY;
    float startCamPosY;
	// Use this for initialization
	void Start () {
	    trans = transform;
        startPosY = trans.localPosition.y;
        transMainCam = Camera.mainCamera.transform;
        startCamPosY = transMainCam.position.y;
	}
	
	// Update is called once per frame
	void Update () {
        pos.Set(trans.localPosition.x, startPosY + (transMainCam.position.y - startCamPosY) * RelativePosY, trans.localPosition.z);
        if(pos.y < startPosY)
            trans.localPosition = pos;
	}
}

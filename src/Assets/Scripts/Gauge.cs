/*
 * Scales the gauge sprite's width to the player's blood level each frame during Play, and leaves
 * it unchanged in any other state.
 */
using UnityEngine;

public class Gauge : MonoBehaviour {
	
	private Transform trans;
	
	private tk2dSprite sprite;
	
	public RunnerPlayer playerScript;
	
	private float gaugeRate;
	
	private Vector3 scale = Vector3.one;
	
	private float increaseSpeed = 1f;
	private float blinkSpeed = 2f;
	//flicker term, 1 ~ 0 loop
	private float blinkTerm = 0.5f;
	
	private bool isBlinking;
	private bool isBrighting;
	
	private float blinkTimer;
	
	private Color colorTemp;
	
	
	// Use this for initialization
	private void Start () {
		trans = transform;
		
		sprite = GetComponent<tk2dSprite>();
		
	}
	
	// Update is called once per frame
	private void Update () {
		
		if(playerScript == null)
		{
			return;
		}
		
		if(ConstVariable.CV.systemState != SystemState.Play)
			return;
		
		// The x scale equals curBlood over maxBlood, so at half of maxBlood the bar shows at half
		// width.
		gaugeRate = playerScript.curBlood / playerScript.maxBlood;
		
		scale.Set(gaugeRate, 1f, 1f);
		trans.localScale = scale;
		
	}
}

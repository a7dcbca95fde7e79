using UnityEngine;

public class FenceCamera : MonoBehaviour {
	
	/// <summary>
	/// camera trans
	/// </summary>
	private Transform trans;
	
	/// <summary>
	/// player object( player static value option is false)
	/// </summary>
	public Transform Player;
	
	/////////sub playerscript option
	public RunnerPlayer playerScript;
	
	/// <summary>
	/// camera pos renew 흔들기 변수
	/// </summary>
	private float movement;
	private float targetY;
	
	
	/// <summary>
	/// camera area limit rate
	/// </summary>
	public float VerticalLimitRate = 0.5f;
	public float HorizontalLimitRate = 0.5f;
	
	////////////
	///
	private float startPosY = 0.65f;
	
	// Use this for initialization
	void Start () {
		
		// Without a Camera component, Initialize is skipped and trans stays null; Update also
		// returns while camera is null, so trans is never read.
		if(camera == null)
		{
			Debug.Log("FenceCamera needs Camera Component");
			return;
		}
		
		Initialize();
	}
	
	void Initialize()
	{
		trans = transform;
		// The starting Y becomes the lowest height the camera will follow down to.
		startPosY = trans.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Player == null || camera == null)
			return;
		
		if(playerScript == null)
		{
			return;
		}
		
		if(ConstVariable.CV.systemState == SystemState.Pause)
		{
			return;
		}
		
		targetY = RunnerPlayer.RP.trans.position.y + 0.1f;
		
		// The target sits lower while jumping up (0.15) and lower still while falling (0.3).
		if(RunnerPlayer.RP.playerState == RunnerPlayer.PlayerState.JumpUp)
		{
			targetY -= 0.15f;
		}
		else if(RunnerPlayer.RP.playerState == RunnerPlayer.PlayerState.FallDown)
		{
			targetY -= 0.3f;
		}
		
		if(targetY < startPosY)
			targetY = startPosY;
		
		// Movement is the per-frame step, not a position. At deltaTime 0.016 the factor is 0.1, so
		// a camera at 1.0 chasing 2.0 moves 0.1.
		movement = Mathf.Lerp(trans.position.y, 
				targetY, 			Time.deltaTime*6.25f) - trans.position.y;
		
		trans.Translate(Vector3.up * movement);
	}
}

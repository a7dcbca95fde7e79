using UnityEngine;

/// <summary>
/// Turns touches into the player's input.
/// A touch on the left half of the screen jumps (held, it jumps higher), one on the right half attacks.
/// Its Update runs before the player's.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager IM;

	[HideInInspector]
	public bool jumpHit;
	[HideInInspector]
	public bool jumpPressed;
	[HideInInspector]
	public bool attackHit;
	
	/// <summary>
	/// 0 in the frame of an attack, then counting frames; -1 before the first attack.
	/// </summary>
	[HideInInspector]
	public int frameCountAfterAttackHit = -1;
	
	bool isJumpTouching;

	void Awake()
	{
		IM = this;
	}

	void Update()
	{
		jumpHit = false;
		attackHit = false;
		
		// Counts frames after an attack. RunnerPlayer ignores enemy hits while the count is 0 or
		// 1.
		if( frameCountAfterAttackHit >= 0)
			frameCountAfterAttackHit++;
		
		if( Input.GetMouseButtonDown(0))
		{
			if( Input.mousePosition.x < Screen.width / 2f)
			{
				jumpHit = true;
				isJumpTouching = true;
			}
			else
			{
				attackHit = true;
				frameCountAfterAttackHit = 0;
			}
		}
		
		// Any finger lifted ends the held jump only once no touch remains, since GetMouseButton(0)
		// covers every touch.
		if( !Input.GetMouseButton(0))
			isJumpTouching = false;
		
		jumpPressed = isJumpTouching;
	}
}

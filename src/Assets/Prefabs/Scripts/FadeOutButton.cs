/*
 * Shows the jump and attack button sprites and fades them out after a delay. Init shows both at
 * full opacity and sets state 1. Update waits 10 seconds, then lowers alpha at 0.7 per second,
 * about 1.4 s, and deactivates both sprites at zero. Until Init is called, stateIndex is 0 and
 * Update does nothing. SetInvisible hides both at once without changing stateIndex.
 */
using UnityEngine;

public class FadeOutButton : MonoBehaviour {
	public tk2dSprite spriteJumpButton;
	public tk2dSprite spriteAttackButton;
	private Color		colorTemp	= Color.white;
	private	float		timer;
	private	int			stateIndex;
	// Use this for initialization
	void Start () {
	
	}

	public void Init()
	{
		stateIndex = 1;
		timer	= 0.0f;
		spriteJumpButton.gameObject.active= true;
		spriteAttackButton.gameObject.active= true;

		spriteJumpButton.color	= Color.white;
		spriteAttackButton.color	= Color.white;
	}
	// Update is called once per frame
	void Update () {
		if(stateIndex == 1)
		{
			timer	+= Time.deltaTime;

			if(timer > 10.0f)
			{
				timer	= 0.0f;
				++stateIndex;
				
			}
		}
		else if(stateIndex == 2)
		{
			// Both sprites take the jump sprite's alpha, so they fade in step.
			colorTemp			= spriteJumpButton.color;
			colorTemp.a			-= Time.deltaTime * 0.7f;
			
			spriteJumpButton.color= colorTemp;
			spriteAttackButton.color= colorTemp;
			
			if(colorTemp.a <= 0.0f)
			{
				++stateIndex;
				spriteJumpButton.gameObject.active= false;
				spriteAttackButton.gameObject.active= false;
			}
		}
	}

	public void SetInvisible()
	{
		spriteJumpButton.color	= Color.clear;
		spriteAttackButton.color	= Color.clear;
		spriteJumpButton.gameObject.active= false;
		spriteAttackButton.gameObject.active= false;
	}
}

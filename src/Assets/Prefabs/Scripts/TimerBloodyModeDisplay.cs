/*
 * Draws the bloody mode's remaining time as a bar whose x scale is RunnerPlayer.RP.timerBloodyMode
 * divided by 10. Start hides the bar. SetVisible shows and sizes it at once, and each Update
 * rescales it until isBloodyMode turns false, which hides it again and stops the updates.
 */
using UnityEngine;

/// <summary>
/// Shows the bloody mode's remaining time as a bar, while it lasts.
/// </summary>
public class TimerBloodyModeDisplay : MonoBehaviour {
	public static TimerBloodyModeDisplay TB;
	
	public tk2dSprite spriteBar;
	
	private float maxTime = 10f;
	private bool isVisible;
	private Vector3 vecTemp = Vector3.one;
	
	void Awake()
	{
		TB = this;
	}
	
	void Start () {
		spriteBar.gameObject.active = false;
	}
	
	void Update () {
		if(!isVisible)
			return;
		
		if(!RunnerPlayer.RP.isBloodyMode)
		{
			isVisible = false;
			spriteBar.gameObject.active = false;
			return;
		}
		
		// With 4 s left, the x scale is 0.4, while y and z stay at 1.
		vecTemp.Set(RunnerPlayer.RP.timerBloodyMode / maxTime, 1f, 1f);
		spriteBar.transform.localScale = vecTemp;
	}
	
	public void SetVisible()
	{
		isVisible = true;
		spriteBar.gameObject.active = true;
		vecTemp.Set(RunnerPlayer.RP.timerBloodyMode / maxTime, 1f, 1f);
		spriteBar.transform.localScale = vecTemp;
	}
}

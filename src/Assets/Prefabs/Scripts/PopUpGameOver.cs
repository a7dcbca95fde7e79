/*
 * Runs the game-over popup and chains its score counters. OpenPopUp sets
 * ConstVariable.CV.isGameoverCounting, brings the popup to the origin, plays "Open" and parks the
 * four score displays at x = -10000. When "Open" completes, OpenCompleteDelegate places the icons,
 * fills and positions the high score and high combo, and sets stateIndex to 1. Update then counts
 * the combo up to CV.maxCombo, then the score, then clears the counting flag. trans is cached in
 * Start, which must run before OpenPopUp or Close.
 */
using UnityEngine;

public class PopUpGameOver : MonoBehaviour {

	private	Transform		trans;
	public tk2dAnimatedSprite anim;
	public 	ScoreGameOver	scriptYourScore;
	public 	ScoreGameOver	scriptYourCombo;
	public 	ScoreDisplayOnce	scriptHighScore;
	public 	ScoreDisplayOnce	scriptHighCombo;
	public	Transform[]		transIcons;
	private	int				stateIndex;
	private	Vector3			lposScore		= new Vector3(0.82f, 0.0342f, -0.01f);
	private	Vector3			lposCombo		= new Vector3(-0.0615f, 0.0342f, -0.01f);
	private	Vector3			lposHScore		= new Vector3(0.82f, -0.1357279f, -0.01f);
	private	Vector3			lposHCombo		= new Vector3(-0.06108103f, -0.1357279f, -0.01f);
	private	Vector3			vecTemp			= Vector3.zero;
	/// <summary>
	/// Local x given to every icon once the popup has opened; Close parks them at -10000.
	/// </summary>
	private	float			iconX			= 0.97f;
	// Use this for initialization
	void Start () {
		trans		= transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(stateIndex == 1)
		{
			scriptYourCombo.StartCounting(ConstVariable.CV.maxCombo);
			scriptYourCombo.transform.localPosition = lposCombo;
			++stateIndex;
		}
		else if(stateIndex == 2)
		{
			// Moves on only once the combo counter's stateIndex reads 4.
			if(scriptYourCombo.stateIndex	== 4)
			{
				// The float score is truncated, so 1234.9 counts to 1234.
				scriptYourScore.StartCounting((int)ConstVariable.CV.fscore);
				scriptYourScore.transform.localPosition = lposScore;
				++stateIndex;
			}
		}
		else if(stateIndex == 3)
		{
			if(scriptYourScore.stateIndex	== 4)
			{
				++stateIndex;
				// Clears the flag set in OpenPopUp once both counters are done.
				ConstVariable.CV.isGameoverCounting = false;
			}
		}
	}
	
	public void OpenPopUp()
	{
		ConstVariable.CV.isGameoverCounting = true;

		trans.localPosition	= Vector3.zero;
		
		anim.Play("Open");
		anim.animationCompleteDelegate = OpenCompleteDelegate;
		
		vecTemp.Set(-10000.0f, 0,0);
		scriptYourScore.transform.localPosition	= vecTemp;
		scriptYourCombo.transform.localPosition	= vecTemp;
		scriptHighScore.transform.localPosition	= vecTemp;
		scriptHighCombo.transform.localPosition	= vecTemp;
	}
	
	public void Close()
	{
		// Resetting stateIndex stops Update from driving the counters.
		stateIndex				= 0;
		
		vecTemp.Set(-10000.0f,0,0);
		trans.localPosition	= vecTemp;
		
		anim.Play("Closed");
		
		for(int i	= 0 ; i < transIcons.Length ; ++ i)
		{
			vecTemp.Set(-10000.0f, transIcons[i].localPosition.y, transIcons[i].localPosition.z);
			transIcons[i].localPosition	= vecTemp;
		}
	}
	
	public void OpenCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		scriptYourScore.StartCounting((int)ConstVariable.CV.fscore);
		
		
		for(int i	= 0 ; i < transIcons.Length ; ++ i)
		{
			vecTemp.Set(iconX, transIcons[i].localPosition.y, transIcons[i].localPosition.z);
			transIcons[i].localPosition	= vecTemp;
		}
		scriptHighScore.SetScore(ConstVariable.CV.highScore);
		scriptHighCombo.SetScore(ConstVariable.CV.highMaxCombo);
		
		scriptHighScore.transform.localPosition = lposHScore;
		scriptHighCombo.transform.localPosition = lposHCombo;
		
		// Counting starts only after the opening animation has finished.
		stateIndex = 1;
	}	
	

}

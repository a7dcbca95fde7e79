/*
 * Shows a combo count as up to four digit sprites plus an animated label, then plays a timed
 * pop-and-fade effect on them. SetScore splits the number into digits, lays out the digit sprites
 * and calls SetExtentionEffectOn, which resets scale and position and starts the label animation.
 * Update advances effectStateIndex through five stages: grow, shrink, wait, partial fade and final
 * fade. It runs at most once per updateTime and reads ConstVariable.CV.timerCombo to decide when
 * each fade begins. SetFadeOut jumps to the final fade, and SetInvisible hides everything and
 * stops the effect.
 */
using UnityEngine;

public class ComboDisplay : MonoBehaviour {
	private Transform		trans;
	public tk2dSprite[] NumbersSprite;
	private Transform[]		transNumbers;
	/// <summary>
	/// One digit per slot, with index 0 as the ones digit and -1 for an unused slot. Loops index
	/// this array and NumbersSprite with each other's length, so the inspector array needs exactly
	/// four sprites.
	/// </summary>
	private int[]			numbers;
	public	tk2dAnimatedSprite animCombo;
	private	float			updateTime		= 0.04f;
	/// <summary>
	/// Captured in Start and restored by SetExtentionEffectOn, so Start must have run before
	/// SetScore is called.
	/// </summary>
	private	Vector3			originLocalPos;
	private	float			scaleMax		= 1.5f;
	/// <summary>
	/// Static handle assigned in Awake; the last instance to wake wins.
	/// </summary>
	public static ComboDisplay CD;
	private Vector3		vecTemp			= Vector3.zero;
	private	float			lastUpdateTime;
	private	Color			colorTemp;
	private	float			realDeltaTime;
	private	bool			isExtentionEffectOn;
	/// <summary>
	/// Stage of the effect: 0 grow, 1 shrink, 2 wait, 3 fade to 0.7, 4 fade to 0; 5 means finished.
	/// </summary>
	private	int				effectStateIndex;
	private	float			timer;
	private	float			scale;
	private	float			effectDuration	= 0.5f;
	void Awake()
	{
		CD		= this;
		trans		= transform;
	}
	// Use this for initialization
	void Start () {
		numbers				= new int[]{-1, -1, -1, -1};
		transNumbers		= new Transform[NumbersSprite.Length];
		
		for(int i = 0 ; i < transNumbers.Length ; ++ i)
		{
			transNumbers[i]		= NumbersSprite[i].transform;
			transNumbers[i].gameObject.active = false;
		}
		animCombo.gameObject.active = false;
		originLocalPos		= trans.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Throttles the effect steps. realDeltaTime spans the whole gap since the last step, so
		// rates stay per second; with 0.016 s frames a step runs about every third frame.
		if(Time.time - lastUpdateTime < updateTime)
		{
			return;
		}

		realDeltaTime		= Time.time - lastUpdateTime;
		lastUpdateTime	= Time.time;
		
		// Leaving the Play state while the effect runs hides the display at once.
		if( ConstVariable.CV.systemState != SystemState.Play && isExtentionEffectOn	== true)
			SetInvisible();

		if(isExtentionEffectOn)
		{
			timer		+= realDeltaTime;

			if(effectStateIndex	== 0)
			{
				// Grows at 7 per second, so going from 1.0 to 1.5 takes about 0.07 s, roughly two
				// throttled steps.
				scale	+= realDeltaTime * 7.0f;

				if(scale > scaleMax)
				{
					scale			= scaleMax;

					++effectStateIndex;
				}

				vecTemp.Set(scale, scale, scale);
				trans.localScale	= vecTemp;
			}
			else if(effectStateIndex	== 1)
			{
				scale	-= realDeltaTime * 7.0f;

				if(scale < 1.0f)
				{
					scale			= 1.0f;

					++effectStateIndex;

					timer			= 0.0f;
				}

				vecTemp.Set(scale, scale, scale);
				trans.localScale	= vecTemp;
			}
			else if(effectStateIndex	== 2)
			{
				// Holds at normal size until the combo timer reaches 2.
				if( ConstVariable.CV.timerCombo >= 2.0f)
				{
					++effectStateIndex;

					timer	= 0.0f;
				}

			}
			else if(effectStateIndex	== 3)
			{

				// The first digit's alpha drives the fade at 0.5 per second and is clamped at 0.7;
				// from full alpha this takes about 0.6 s.
				colorTemp				= NumbersSprite[0].color;
				colorTemp.a				-= realDeltaTime * 0.5f;

				if(colorTemp.a <= 0.7f)
				{
					colorTemp.a			= 0.7f;

					++effectStateIndex;
				}

				for(int i = 0 ; i < NumbersSprite.Length ; ++ i)
				{
					// Unused slots were made clear and inactive by SetScore, so they are left
					// alone.
					if(numbers[i]	== -1)
						continue;

					NumbersSprite[i].color = colorTemp;
				}

				colorTemp				= animCombo.color;
				// The label copies the digit alpha so that both fade together.
				colorTemp.a				= NumbersSprite[0].color.a;
				animCombo.color			= colorTemp;
			}
			else if(effectStateIndex	== 4)
			{
				// After the combo timer reaches 4, alpha drops at 3 per second, so going from 0.7
				// to 0 takes about 0.23 s.
				if( ConstVariable.CV.timerCombo >= 4.0f)
				{
					colorTemp				= NumbersSprite[0].color;
					colorTemp.a				-= realDeltaTime * 3.0f;

					for(int i = 0 ; i < NumbersSprite.Length ; ++ i)
					{
						if(numbers[i]	== -1)
							continue;
						
						NumbersSprite[i].color = colorTemp;
					}
					
					colorTemp				= animCombo.color;
					colorTemp.a				= NumbersSprite[0].color.a;
					animCombo.color			= colorTemp;
					
					if(colorTemp.a <= 0.0f)
					{
						++effectStateIndex;
						isExtentionEffectOn	= false;
						SetInvisible();
					}
				}
			}
		}
	}

	/// <summary>
	/// Worked example: 123 gives numbers {3,2,1,-1}, and 12345 keeps only the low four digits,
	/// {5,4,3,2}. A score of zero or less leaves every slot at -1, so no digits show.
	/// </summary>
	public void SetScore(int score)
	{
		SetExtentionEffectOn();

		int tempScore	= score;

		for(int i = 0 ; i < numbers.Length; ++i)
		{
			if(tempScore <= 0)
				numbers[i]	= -1;
			else
			{
				numbers[i]	= tempScore % 10;
				tempScore	/=10;
			}
		}

		animCombo.color = Color.white;
		if(score >= 100)
			colorTemp			= Color.white;
		else
			colorTemp			= Color.white;


		int rightmost	= 0;
		for(int i =0 ; i < numbers.Length; ++i)
		{
			if(numbers[i] == -1)
			{
				NumbersSprite[i].color = Color.clear;
				NumbersSprite[i].gameObject.active = false;
			}
			else
			{
				NumbersSprite[i].gameObject.active = true;
				NumbersSprite[i].color = colorTemp;
				// The sprite is chosen by name, "NumberYellow_" plus the digit.
				NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName("NumberYellow_"+ numbers[i]);

				// Slot 0 keeps its place. Each higher digit goes left of the previous one by 1.3
				// times that sprite's width, so the number reads most significant digit first.
				if(i != 0)
				{
					vecTemp.Set(transNumbers[i - 1].position.x - NumbersSprite[i-1].GetBounds().size.x * 1.3f, transNumbers[i].position.y, transNumbers[i].position.z);
					transNumbers[i].position		= vecTemp;
				}
				rightmost	= i;
			}
		}
	}

	

	/// <summary>
	/// Restarts the effect from stage 0 at scale 1 and the original local position, and shows and
	/// replays the label animation.
	/// </summary>
	public void SetExtentionEffectOn()
	{
		isExtentionEffectOn	= true;
		timer				= 0.0f;
		effectStateIndex	= 0;

		scale				= 1.0f;
		vecTemp.Set(scale, scale, scale);
		trans.localScale	= vecTemp;

		
		trans.localPosition	= originLocalPos;

		animCombo.gameObject.active = true;

		animCombo.Play();
	}

	/// <summary>
	/// Jumps to the last stage, which still waits for the combo timer to reach 4 before fading.
	/// </summary>
	public void SetFadeOut()
	{
		isExtentionEffectOn	= true;
		effectStateIndex	= 4;
	}

	/// <summary>
	/// Sets alpha to 0 and deactivates the label and the used digit slots; unused slots are already
	/// inactive.
	/// </summary>
	public void SetInvisible()
	{
		isExtentionEffectOn	= false;
		
		colorTemp				= animCombo.color;
		colorTemp.a				= 0.0f;
		animCombo.color			= colorTemp;

		animCombo.gameObject.active = false;

		colorTemp				= NumbersSprite[0].color;
		colorTemp.a				= 0.0f;
		for(int i = 0 ; i < NumbersSprite.Length ; ++ i)
		{
			if(numbers[i]	== -1)
				continue;
			
			NumbersSprite[i].color = colorTemp;
			NumbersSprite[i].gameObject.active = false;
		}
	}
}

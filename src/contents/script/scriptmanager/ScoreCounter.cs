/*
 * Displays a combo counter of up to seven yellow digit sprites beside a combo animation, placed
 * around this object. It then pops, holds and fades the counter out. Update works on ticks at
 * least 0.04 seconds apart and uses the real time since the last tick, so effect speeds don't
 * depend on frame rate. Leaving the Play state during an effect hides everything at once through
 * SetInvisible, the same call that ends a finished fade. SetFadeOut jumps straight to the fade.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour {
	public static ScoreCounter SC;
	private Transform trans;
	private Vector3 vecTemp = Vector3.zero;

	public tk2dSprite[] NumbersSprite;
	private Transform[] transNumbers;
	private int[] numbers;

	public tk2dAnimatedSprite animCombo;
	private Vector3 originLocalPos;

	private Color colorTemp;

	// Update
	private float lastUpdateTime;
	/// <summary>
	/// Minimum number of seconds between ticks.
	/// </summary>
	private float updateTime = 0.04f;
	// Counter effect
	private float sumWidth;
	private bool isExtentionEffectOn;
	private int effectStateIndex;
	private float timer;
	private float scaleMax = 2.5f;
	private float scaleMin = 1.6f;
	private float scale;
	private float effectDuration = 0.5f;

	// Time
	private float realDeltaTime;

	void Awake()
	{
		SC = this;
		trans = transform;
	}

	void Start()
	{
		// Has seven slots. Update loops over NumbersSprite and SetScore loops over this array, and
		// each indexes the other, so NumbersSprite needs exactly seven sprites.
		numbers = new int[]{ -1, -1, -1, -1, -1, -1, -1 };
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; ++i)
		{
			transNumbers[i] = NumbersSprite[i].transform;
			transNumbers[i].gameObject.active = false;
		}
		animCombo.gameObject.active = false;
		// SetExtentionEffectOn restores this local position at the start of every effect.
		originLocalPos = trans.localPosition;
	}

	void Update()
	{
		if(Time.time - lastUpdateTime < updateTime)
		{
			return;
		}
		// The actual elapsed time, which is at least 0.04 seconds. The first tick measures from
		// time 0.
		realDeltaTime = Time.time - lastUpdateTime;
		lastUpdateTime = Time.time;

		if(ConstVariable.CV.systemState != SystemState.Play)
		{
			if(isExtentionEffectOn)
			{
				SetInvisible();
			}
			return;
		}

		if(isExtentionEffectOn) // Count up effect
		{
			timer += realDeltaTime;

			// SetExtentionEffectOn starts the scale at the 2.5 maximum, so this state clamps and
			// advances on its first tick.
			if(effectStateIndex == 0)
			{
				scale += realDeltaTime * 7f;
				if(scale > scaleMax)
				{
					scale = scaleMax;
					effectStateIndex ++;
				}

				vecTemp.Set(scale, scale, scale);
				trans.localScale = vecTemp;
			}
			else if(effectStateIndex == 1)
			{
				// Scale shrinks at 7 per second, so 2.5 to 1.6 takes about 0.13 seconds. A
				// 2-second hold follows.
				scale -= realDeltaTime * 7f;
				if(scale < scaleMin)
				{
					scale = scaleMin;
					effectStateIndex ++;
					timer = 0;
				}

				vecTemp.Set(scale, scale, scale);
				trans.localScale = vecTemp;
			}
			else if(effectStateIndex == 2)
			{
				if(timer >= 2f)
				{
					effectStateIndex ++;
					timer = 0;
				}
			}
			else if(effectStateIndex == 3)
			{
				// Alpha falls by 1 per second from the value in slot 0, so a full fade takes about
				// a second. The combo animation copies the alpha of slot 0.
				colorTemp = NumbersSprite[0].color;
				colorTemp.a -= realDeltaTime * 1f;
				for(int i=0; i<NumbersSprite.Length; ++i)
				{
					if(numbers[i] == -1)
					{
						continue;
					}

					NumbersSprite[i].color = colorTemp;
				}
				colorTemp = animCombo.color;
				colorTemp.a = NumbersSprite[0].color.a;
				animCombo.color = colorTemp;
				if(colorTemp.a <= 0)
				{
					colorTemp.a = 0;
					effectStateIndex ++;
					isExtentionEffectOn = false;

					SetInvisible();
				}
			}
		}
	}

	public void SetScore(int score)
	{
		SetExtentionEffectOn();

		int tempScore = score;
		sumWidth = 0;
		for(int i=0; i<numbers.Length; ++i)
		{
			if(tempScore<=0)
			{
				numbers[i] = -1;
			}
			else
			{
				numbers[i] = tempScore%10;
				tempScore /= 10;
				// Each shown digit counts as 0.2 units of width for the layout.
				sumWidth += 0.2f;
			}

		}

		// Combo count
		animCombo.color = Color.white;

		if(score >= 100)
		{
			colorTemp = Color.white;
		}
		else
		{
			colorTemp = Color.white;
		}
		for(int i=0; i<numbers.Length; ++i)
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
				NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName("NumberYellow_" + numbers[i]);
			}

			
		}

		// Position
		vecTemp.Set(trans.position.x+sumWidth/2, transNumbers[0].position.y, transNumbers[0].position.z);
		// Slot 0 goes half the total width to the right of this object, and each following shown
		// digit sits 0.2 to the left of the one before. For 123, sumWidth is 0.6, which puts the
		// slots at +0.3, +0.1 and -0.1.
		transNumbers[0].position = vecTemp;

		for(int i=1; i<transNumbers.Length; ++i)
		{
			// Shown digits run without gaps from slot 0, so skipping the hidden ones never breaks
			// the chain.
			if(numbers[i] == -1)
			{
				continue;
			}
			vecTemp.Set(transNumbers[i-1].position.x - 0.2f, transNumbers[i].position.y, transNumbers[i].position.z);
			transNumbers[i].position = vecTemp;
		}
	}

	public void SetExtentionEffectOn()
	{
		isExtentionEffectOn = true;
		timer = 0;
		effectStateIndex = 0;
		scale = scaleMax;
		vecTemp.Set(scale, scale, scale);
		trans.localScale = vecTemp;
		trans.localPosition = originLocalPos;

		// Combo count
		animCombo.gameObject.active = true;
		animCombo.Play();
	}

	public void SetFadeOut()
	{
		isExtentionEffectOn = true;

		// timer is left unchanged because state 3 does not read it.
		effectStateIndex = 3;
	}

	public void SetInvisible()
	{
		isExtentionEffectOn = false;
		// Combo count
		colorTemp = animCombo.color;
		colorTemp.a = 0;
		animCombo.color = colorTemp;
		animCombo.gameObject.active = false;


		colorTemp = NumbersSprite[0].color;
		colorTemp.a = 0;
		// Only slots holding digits are touched here; SetScore and Start have already deactivated
		// the others.
		for(int i=0; i<NumbersSprite.Length; ++i)
		{
			if(numbers[i] == -1)
			{
				continue;
			}
			NumbersSprite[i].color = colorTemp;
			NumbersSprite[i].gameObject.active = false;
		}
	}
}

/*
 * Counts a final score up from zero and then pops it. StartCounting sets up the state machine.
 * Update shows a value that rises linearly, then the exact score with a sound, then scales the
 * object up to 1.5 and settles it at 1.2. Digits are drawn from prefixed sprites and
 * right-aligned. Start must run before counting begins.
 */
using UnityEngine;

public class ScoreGameOver : MonoBehaviour {
	
	Transform trans;
	private Vector3 vecTemp = Vector3.zero;
	public tk2dSprite[] NumbersSprite;
	private Transform[] transNumbers;
	private int[] numbers;

	/// <summary>
	/// States: 0 idle, 1 counting, 2 growing, 3 shrinking, 4 at rest.
	/// </summary>
	public int stateIndex = 0;
	private float timer;
	private float targetScore;
	private float placeCount;
	public string SpriteNamePrefix = string.Empty;
	private float scaleMax = 1.5f;
	private float scaleMin = 1.2f;
	private float scale;
	private float countingTime = 1f;
	private float effectDuration = 0.5f;

	public Color colorNumber = Color.white;

	void Start()
	{
		trans = transform;
		numbers = new int[]{ -1, -1, -1, -1, -1, -1, -1 };
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; ++i)
		{
			transNumbers[i] = NumbersSprite[i].transform;
		}
	}

	public void StartCounting(int _targetScore)
	{
		if(_targetScore == 0)
		{
			// Zero skips both the counting and the pop, showing 0 at scale 1.
			stateIndex = 4;
			SetScore(_targetScore);
		}
		else
		{
			stateIndex = 1;
		}
		timer = 0;
		targetScore = _targetScore;
		// Scores under 30 count up in 0.2 seconds, all others in 0.4.
		if(targetScore < 30)
		{
			countingTime = 0.2f;
		}
		else
		{
			countingTime = 0.4f;
		}
		
		scale = 1f;
		vecTemp.Set(scale, scale, scale);
		trans.localScale = vecTemp;
	}

	void Update()
	{

		if(stateIndex == 1)
		{
			timer += Time.deltaTime;
			if(timer>=countingTime) // set text
			{
				stateIndex ++;
				timer = 0;
				SetScore((int)targetScore);

				SoundManager.SM.MiddleScore.Play();
			}
			else
			{
				// A linear ramp, truncated to an integer. For a target of 100, at 0.1 of 0.4
				// seconds it shows 25.
				SetScore((int)(targetScore*(timer/countingTime)));
			}
		}
		else if(stateIndex == 2)
		{
			// At 7 per second, scale goes from 1 to 1.5 in about 0.07 seconds, and from 1.5 back
			// to 1.2 in about 0.04.
			scale += Time.deltaTime * 7f;
			if(scale > scaleMax)
			{
				scale = scaleMax;
				stateIndex ++;
			}
			
			vecTemp.Set(scale, scale, scale);
			trans.localScale = vecTemp;
		}
		else if(stateIndex == 3)
		{
			scale -= Time.deltaTime * 7f;
			if(scale < scaleMin)
			{
				scale = scaleMin;
				stateIndex ++;
				timer = 0;
			}
			
			vecTemp.Set(scale, scale, scale);
			trans.localScale = vecTemp;
		}
	}

	public void SetScore(int score)
	{
		// Zero is drawn as a single digit, because the loop would hide every slot.
		if(score == 0)
		{
			NumbersSprite[0].color = colorNumber;
			NumbersSprite[0].spriteId = NumbersSprite[0].GetSpriteIdByName(SpriteNamePrefix+"0");
			for(int i=1; i<NumbersSprite.Length; ++i)
			{
				NumbersSprite[i].color = Color.clear;
			}
			return;
		}

		int tempScore = score;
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
			}			
		}
		for(int i=0; i<numbers.Length; ++i)
		{
			if(numbers[i] == -1)
			{
				NumbersSprite[i].color = Color.clear;
			}
			else
			{
				NumbersSprite[i].color = colorNumber;
				NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName(SpriteNamePrefix + numbers[i]);

				if(i!=0) // if not the first one, align
				{
					vecTemp.Set(transNumbers[i-1].position.x-NumbersSprite[i-1].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
					transNumbers[i].position = vecTemp;
				}
			}
			
			
		}
	}
}

/*
 * Shows a short-lived "+N" popup. SetScore splits the score into up to three digit sprites laid
 * out from right to left, puts a plus sign to their left and starts an effect. Update then runs
 * that effect as a pop, a hold and a fade, using the root's scale and the sprites' alpha. Awake
 * publishes the instance in the static PS. Start must run before SetScore because it allocates the
 * digit and transform arrays.
 */
using UnityEngine;

public class PlusScore : MonoBehaviour {
	public static PlusScore PS;
	private Transform trans;
	
	public tk2dSprite[] NumbersSprite;
	private Transform[] transNumbers;
	/// <summary>
	/// Holds one digit per slot, least significant first, with -1 marking an unused slot. It has
	/// three entries, and the loops index it and NumbersSprite with the same counter, so
	/// NumbersSprite needs exactly three sprites.
	/// </summary>
	private int[] numbers;
	
	public tk2dSprite Plus;
	private Transform transPlus;

	private Color colorTemp;

	private bool isExtentionEffectOn;
	/// <summary>
	/// States: 0 grow, 1 shrink, 2 hold, 3 fade, 4 finished.
	/// </summary>
	private int effectStateIndex;
	private float timer;
	private float scaleMax = 1.5f;
	private float scale;
	private float effectDuration = 0.5f;

	private Vector3 vecTemp = Vector3.zero;

	void Awake()
	{
		PS = this;
		trans = transform;
	}

	// Use this for initialization
	void Start () {
		
		numbers = new int[]{ -1, -1, -1 };
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; ++i)
		{
			transNumbers[i] = NumbersSprite[i].transform;
		}

		transPlus = Plus.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(ConstVariable.CV.isThisFrameSkip)
			return;

		if(isExtentionEffectOn) // Count up effect
		{
			timer += Time.deltaTime;
			
			if(effectStateIndex == 0)
			{
				// Scale grows at 7 per second, so going from 1 to 1.5 takes about 0.07 seconds.
				scale += Time.deltaTime * 7f;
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
				scale -= Time.deltaTime * 7f;
				if(scale < 1)
				{
					scale = 1;
					effectStateIndex ++;
					timer = 0;
				}
				
				vecTemp.Set(scale, scale, scale);
				trans.localScale = vecTemp;
			}
			else if(effectStateIndex == 2)
			{
				if(timer > 0.5f)
				{
					effectStateIndex ++;
					timer = 0;
				}
			}
			else if(effectStateIndex == 3)
			{
				// Slot 0 carries the running alpha. With a score of 0 that slot is clear, so the
				// fade ends on its first frame.
				colorTemp = NumbersSprite[0].color;
				colorTemp.a -= Time.deltaTime * 3f;
				Plus.color = colorTemp;
				for(int i=0; i<NumbersSprite.Length; ++i)
				{
					if(numbers[i] == -1)
					{
						continue;
					}
					
					NumbersSprite[i].color = colorTemp;
				}
				if(colorTemp.a <= 0)
				{
					effectStateIndex ++;
					isExtentionEffectOn = false;
				}
			}
		}
		
	}
	
	public void SetScore(int score)
	{
		SetExtentionEffectOn();
		
		int tempScore = score;
		// Digits are peeled off with %10 and /10, so 305 gives 5, 0, 3. Inner zeros survive
		// because the test is on the remaining value, not on the digit. Digits beyond the third
		// are dropped, so 1234 shows 234.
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
		
		Plus.color = Color.white;
		int index = 0;
		for(int i=0; i<numbers.Length; ++i)
		{
			if(numbers[i] == -1)
			{
				NumbersSprite[i].color = Color.clear;
			}
			else
			{
				NumbersSprite[i].color = Color.white;
				NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName("Number_" + numbers[i]);
				
				if(i!=0) // if not the first one, align
				{
					// Each slot moves left of the previous slot by that slot's bounds width, so
					// the scene position of slot 0 fixes the right edge.
					vecTemp.Set(transNumbers[i-1].position.x-NumbersSprite[i-1].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
					transNumbers[i].position = vecTemp;
				}
				// Tracks the leftmost digit that is shown; it stays 0 when nothing is shown.
				index = i;
			}
		}
		
		// The plus sign goes one digit width further left than the leftmost shown digit.
		vecTemp.Set(transNumbers[index].position.x-NumbersSprite[index].GetBounds().size.x, transPlus.position.y, transPlus.position.z);
		transPlus.position = vecTemp;
	}
	
	public void SetExtentionEffectOn()
	{
		isExtentionEffectOn = true;
		timer = 0;
		effectStateIndex = 0;
		scale = 1;
		vecTemp.Set(scale, scale, scale);
		trans.localScale = vecTemp;
	}
}

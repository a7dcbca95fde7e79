/*
 * Draws a score once, when SetScore is called. Each sprite is named SpriteNamePrefix followed by a
 * digit and tinted with colorNumber. The digits are right-aligned by placing each one left of the
 * previous by that sprite's bounds width. Start must run first because it allocates the arrays
 * that the non-zero path uses. Zero shows a single digit in slot 0.
 */
using UnityEngine;

public class ScoreDisplayOnce : MonoBehaviour {

	Transform trans;
	private Vector3 vecTemp = Vector3.zero;
	public tk2dSprite[] NumbersSprite;
	private Transform[] transNumbers;
	private int[] numbers;
	public string SpriteNamePrefix = string.Empty;
	
	public Color colorNumber = Color.white;


	void Start()
	{
		trans = transform;
		// NumbersSprite needs at least seven entries.
		numbers = new int[]{ -1, -1, -1, -1, -1, -1, -1 };
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; ++i)
		{
			transNumbers[i] = NumbersSprite[i].transform;
		}
	}
	
	public void SetScore(int score)
	{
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
				// The digit's text is appended to the prefix to form the sprite name.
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

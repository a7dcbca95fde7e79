/*
 * Shows a score as digit sprites in two ways. During Play, Update polls ConstVariable.CV.fscore
 * every 0.04 seconds and redraws it with "Number_" sprites, placing each digit left of the one
 * before. SetScore draws a given value once with "GameoverNumber_" sprites and does not reposition
 * them. Outside Play, Update does nothing, so a SetScore result stays; in Play the next tick
 * overwrites it.
 */
using UnityEngine;

public class ScoreDisplayAlignRight : MonoBehaviour {

	private Transform trans;

	public tk2dSprite[] NumbersSprite;
	private Transform[] transNumbers;
	private int[] numbers;

	private Vector3 vecTemp = Vector3.zero;

	private float lastUpdateTime;
	private float updateTime = 0.04f;

	// Use this for initialization
	void Start () {
		trans = transform;

		// NumbersSprite needs at least seven entries, because the digit loops index it by this
		// array's length.
		numbers = new int[]{ -1, -1, -1, -1, -1, -1, -1 };
		transNumbers = new Transform[NumbersSprite.Length];
		for (int i = 0; i < transNumbers.Length; ++i)
		{
			transNumbers[i] = NumbersSprite[i].transform;
		}

		lastUpdateTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(ConstVariable.CV.systemState != SystemState.Play)
		{
			return;
		}
		if(Time.time - lastUpdateTime < updateTime)
		{
			return;
		}
		lastUpdateTime = Time.time;

		// A score below 1 shows a single zero in slot 0.
		if(ConstVariable.CV.fscore < 1)
		{
			NumbersSprite[0].color = Color.white;
			NumbersSprite[0].spriteId = NumbersSprite[0].GetSpriteIdByName("Number_0");
			for(int i=1; i<NumbersSprite.Length; ++i)
			{
				NumbersSprite[i].color = Color.clear;
			}
			return;
		}
		
		int tempScore = (int)ConstVariable.CV.fscore;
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
				NumbersSprite[i].color = Color.white;
				NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName("Number_" + numbers[i]);

				if(i!=0) // if not the first one, align
				{
					// The shift uses the bounds of the previous slot after its sprite was set on
					// this tick, so glyphs of different widths pack tightly.
					vecTemp.Set(transNumbers[i-1].position.x-NumbersSprite[i-1].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
					transNumbers[i].position = vecTemp;
				}
			}
		}
	}

	public void SetScore(int score)
	{
		// A zero would otherwise leave every slot hidden, so it is drawn as a single zero.
		if(score == 0)
		{
			NumbersSprite[0].color = Color.white;
			NumbersSprite[0].spriteId = NumbersSprite[0].GetSpriteIdByName("GameoverNumber_0");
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
				NumbersSprite[i].color = Color.white;
				NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName("GameoverNumber_" + numbers[i]);
			}
			
			
		}
	}
}

/*
 * Mirrors the live score every frame. It truncates ConstVariable.CV.fscore, writes up to seven
 * digits, least significant first, as "Number_" sprites and clears the unused slots without moving
 * anything. A score below 1 shows a single zero in slot 0, so NumbersSprite needs at least seven
 * entries.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour {

	public tk2dSprite[] NumbersSprite;
	private int[] numbers;

	// Use this for initialization
	void Start () {
		numbers = new int[]{ -1, -1, -1, -1, -1, -1, -1 };
	}
	
	// Update is called once per frame
	void Update () {

		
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
			}
			
			
		}
	}
}

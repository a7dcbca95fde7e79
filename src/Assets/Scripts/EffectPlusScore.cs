/*
 * Shows a floating "+N" score popup made of a plus sprite and one sprite per digit slot. SetScore
 * splits the score into up to five decimal digits, ones first, hides empty slots, tints for bloody
 * mode and centres the row on this object. Update holds full opacity for 0.1 s, then fades 2.8
 * alpha per second and despawns to the "Effect" pool. The whole popup rises 0.4 units per second
 * the entire time. OnSpawned resets only the fade state.
 */
using UnityEngine;

public class EffectPlusScore : MonoBehaviour {

    Transform trans;

    public tk2dSprite[] NumbersSprite;
    Transform[] transNumbers;

    int[] numbers;

    public tk2dSprite Plus;
    Transform transPlus;

    Color colorTemp;
    Color colorBloodyMode = new Color(230f/255f, 201f/255f, 69f/255f, 1f);
    float sumWidth;

    Vector3 vecTemp = Vector3.zero;

    int effectStateIndex;
    float timer;
    
    void Awake() {
        trans = transform;
        // -1 marks an empty slot, and both the layout and the fade skip it.
        numbers = new int[5];
        for(int i=0; i<5; i++)
        {
            numbers[i] = -1;
        }
        transNumbers = new Transform[NumbersSprite.Length];
        for(int i=0; i<transNumbers.Length; i++)
        {
            transNumbers[i] = NumbersSprite[i].transform;
        }
        transPlus = Plus.transform;
    }
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if(ConstVariable.CV.isThisFrameSkip)
        {
            return;
        }
        if(effectStateIndex == 0)
        {
            timer += Time.deltaTime;
            if(timer > 0.1f)
            {
                effectStateIndex++;
            }
        }
        else if(effectStateIndex == 1)
        {
            // The fade base is digit 0's colour, also copied to the plus sign. For a score of 0 or
            // less every slot is empty, digit 0 is clear, and the popup despawns as soon as the
            // hold ends.
            colorTemp = NumbersSprite[0].color;
            colorTemp.a -= Time.deltaTime * 2.8f;
            Plus.color = colorTemp;
            for(int i=0; i<NumbersSprite.Length; i++)
            {
                if(numbers[i] == -1)
                {
                    continue;
                }
                NumbersSprite[i].color = colorTemp;
            }
            if(colorTemp.a <= 0f)
            {
                effectStateIndex++;
                PoolManager.Pools["Effect"].Despawn(trans);
            }
        }
		trans.Translate(Vector3.up * Time.deltaTime * 0.4f);
	}
    public void OnSpawned()
    {
        effectStateIndex = 0;
        timer = 0f;
    }
    public void SetScore(int score)
    {
        // Example: 350 gives numbers [0, 5, 3, -1, -1]. Only the lowest five digits of a larger
        // score are kept.
        int tempScore = score;
        for(int i=0; i<numbers.Length; i++)
        {
            if(tempScore <= 0)
            {
                numbers[i] = -1;
            }
            else
            {
                numbers[i] = tempScore % 10;
                tempScore /= 10;
            }
        }
        if(RunnerPlayer.RP.isBloodyMode)
        {
            Plus.color = colorBloodyMode;
        }
        else
        {
            Plus.color = Color.white;
        }
        int lastValueIndex = 0;
        // The total width is the plus sign plus every shown digit, and it is used to centre the
        // row.
        sumWidth = Plus.GetBounds().size.x;
        for(int i=0; i<numbers.Length; i++)
        {
            if(numbers[i] == -1)
            {
                NumbersSprite[i].color = Color.clear;
                continue;
            }
            if(RunnerPlayer.RP.isBloodyMode)
            {
                NumbersSprite[i].color = colorBloodyMode;
            }
            else
            {
                NumbersSprite[i].color = Color.white;
            }
            NumbersSprite[i].spriteId = NumbersSprite[i].GetSpriteIdByName("Number_" + numbers[i]);
            sumWidth += NumbersSprite[i].GetBounds().size.x;
            lastValueIndex = i;
        }
        // The ones digit goes at x + sumWidth/2. Each further slot sits one previous-sprite width
        // to its left, so digits run right to left with the plus sign at x - sumWidth/2 + its own
        // width.
        vecTemp.Set(trans.position.x + sumWidth/2f, transNumbers[0].position.y, transNumbers[0].position.z);
        transNumbers[0].position = vecTemp;
        for(int i=1; i<transNumbers.Length; i++)
        {
            vecTemp.Set(transNumbers[i-1].position.x - NumbersSprite[i-1].GetBounds().size.x, transNumbers[i].position.y, transNumbers[i].position.z);
            transNumbers[i].position = vecTemp;
        }
        vecTemp.Set(trans.position.x - sumWidth/2f + Plus.GetBounds().size.x, transPlus.position.y, transPlus.position.z);
        transPlus.position = vecTemp;
    }
}

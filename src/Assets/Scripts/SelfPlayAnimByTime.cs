using UnityEngine;
using PathologicalGames;///garbage 최소화.(call spawn & despawn)

public class SelfPlayAnimByTime : MonoBehaviour {
	tk2dAnimatedSprite anim;
	
	public string AnimName = string.Empty;

	
	float term = 1f;
	float timer;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<tk2dAnimatedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(ConstVariable.CV.systemState != SystemState.Play)return;
		if(ConstVariable.CV.isThisFrameSkip)return;
		// Replays AnimName once per second of Play time; frames flagged as skipped add no time.
		timer += Time.deltaTime;
		if(timer >= term){
			timer = 0f;
			
			anim.Play(AnimName);
		}
	}
}

/*
 * Scrolls a pooled background object left at RunningSpeed*relativeSpeed + AbsSpeed and returns it
 * to the "BG" pool once it passes OffsetX.
 */
using UnityEngine;
using PathologicalGames;

public class BgTree : MonoBehaviour {

	Transform trans;

	public float OffsetX = 2.5f;
	public float AbsSpeed;
	public float relativeSpeed = 1;
	
	void Awake(){
		trans = transform;
	}
	
	void Start () {
		// Turns the margin into an absolute x left of the screen: halfWidth 3 with the default 2.5
		// gives -5.5.
		OffsetX = -ConstVariable.halfWidth - OffsetX;
	}
	
	void Update () {

		trans.Translate(Vector3.left * Time.deltaTime * (ConstVariable.CV.RunningSpeed*relativeSpeed + AbsSpeed) , Space.World);
		
		//res resetting
		if(trans.position.x < OffsetX){
			PoolManager.Pools["BG"].Despawn(trans);
		}
		
	}


	Vector3 vecTemp = Vector3.zero;
}

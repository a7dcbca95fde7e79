/*
 * Starts loading the "Main2" scene additively in the background and holds the logo until 5 seconds
 * have passed and no level is loading. It then destroys the logo and itself and asks ConstVariable
 * to switch to the main menu.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {

	public tk2dSprite spriteLogo;

	private AsyncOperation async = null;

	private float timer;

	private int stateIndex = 0;

	// Use this for initialization
	void Start () {
		Application.LoadLevelAdditiveAsync("Main2");
	}
	
	// Update is called once per frame
	void Update () {
		if(stateIndex == 0)
		{
			timer += Time.deltaTime;
			if(timer > 5f && !Application.isLoadingLevel)
			{
				stateIndex++;
				spriteLogo.color = Color.clear;
				Destroy(spriteLogo.gameObject);
				ConstVariable.CV.SetLoadingToMainMenu();
				Destroy(gameObject);
			}
		}
	}

}

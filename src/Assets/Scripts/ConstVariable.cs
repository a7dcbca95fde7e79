/*
 * Holds the run's shared state through the static CV and drives the MainMenu, Play, Pause and
 * PlayEnd states. While playing, Update adds distance and score and times out combos. Escape and
 * taps in Update and LateUpdate move between states. Each transition method repositions HUD
 * transforms (x = -10000 hides them), resets counters with InitConst and reinitialises the
 * spawners. Returning to the menu and retrying set Building.buildingIndex to 0 before calling Init
 * on both buildings. High score, best combo and a play counter persist through PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 일반적으로 변하지 않는 상수들을 여기에 적음.
/// 
/// 상수는 웬만해선 여기에 보관하려고 했으나
/// 이중 초기화 여지 등 관리할 변수 예외는 있음. ex) displacement 등
/// </summary>
public class ConstVariable : MonoBehaviour {
	
	
	public static ConstVariable CV;
	public bool IsAndroidAdVer;
	
	//////////
	/////skeleton const
	///
	/// <summary>
	/// The game speed.
	/// </summary>
	[HideInInspector]
	public float GameSpeed = 1f;
	/// <summary>
	/// Scroll speed in units per second, read by Building for movement and gap size and by Update
	/// for score growth; it is set to 0 when a run ends.
	/// </summary>
	public float RunningSpeed = 1.8f;
	public float BGLayer1Speed = 0.4f;
	/// <summary>
	/// PlayerHeight.
	/// 플레이어 캐릭 체이공 보정값
	/// </summary>
	public float PlayerHeight = 0.215f;
	/// <summary>
	/// LineAddedGap. const value, 약간 여유값
	/// </summary>
	public float LineAddedGap = 0.1f;
	
	/// <summary>
	/// The score rate per runningspeed 1.0f/s.
	/// </summary>
	[HideInInspector]
	public float scoreRate = 7f;
	
	private Vector3 tempVector = Vector3.zero;
	
	/////////////////
	////background
	////
	public static float bgDeltaTime = 0.04f;
	
	
	/// <summary>
	/// The width of the screen.
	/// </summary>
	public static float screenWidth;
	public static float screenHeight;
	
	/// <summary>
	/// The half width.
	/// </summary>
	public static float halfWidth;
	
	//the ui floating height
	private float adHeight;
	
	public RunnerPlayer playerScript;
	
	public Building seq1Script;
	public Building seq2Script;
	
	public Transform title;
	
	public Transform menubar;
	
	public Transform pauseButton;
	
	public Transform pauseScreen;
	
	public Transform pauseScreenBack;
	
	public Transform scoreDisplay;
	
	public Transform gauge;
	
	public Transform bloodyTimer;
	
	public Transform combo;
	
	public Transform goPopup;
	
	public FadeOutButton scriptFadeOutButton;
	
	public BgTreeManager scriptBgTreeManager;
	
	public PopUpRating scriptRating;
	public PopUpCredit scriptCredit;
	public PopUpQuit scriptQuit;
	public PopUpGameOver scriptGameOver;
	
	/////////
	////game over popup children
	private Transform[] goChildren;
	
	/////////
	///for System
	public SystemState systemState;
	
	[HideInInspector]
	public bool isPlayingGame;
	
	[HideInInspector]
	public float playStartTime;
	
	[HideInInspector]
	public float playingTime;
	
	[HideInInspector]
	public int highScore;
	public float fscore;
	
	/// <summary>
	/// Grows at the same rate as the score but is not raised by AddScore; Building reads it to
	/// change gaps and widths past 1000, 3000 and 5000.
	/// </summary>
	[HideInInspector]
	public float displacement;
	
	[HideInInspector]
	public int comboNum;
	[HideInInspector]
	public int maxCombo;
	
	[HideInInspector]
	public int highMaxCombo;
	
	[HideInInspector]
	public float timerCombo;
	
	[HideInInspector]
	public Color colorBlood, colorSoul;
	
	///
	////visible parameter for checking the time when paused
	private float pauseStartTime;
	
	///
	/////////////
	
	private float gcCollectTime;
	public int enemyKills;
	
	///////
	///determine the theme ( between, day, night )
	///ThemaChange
	/// <summary>
	/// Gets a value indicating whether this <see cref="ConstVariable"/> is theme changing.
	/// 배경 thema 중 변경중이지 여부
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is theme changing; otherwise, <c>false</c>.
	/// </value>
	[HideInInspector]
	public bool isThemaChanging = false;
	
	[HideInInspector]
	public int themaNum;
	
	/// <summary>
	/// The theme change score.
	/// 일정 수치 변화됐을 때의 score (+1000)
	/// </summary>
	public static float themaChangeScore = 1000f;
	
	////
	/// <summary>
	/// check current framing event
	/// skip event when it is true
	/// </summary>
	[HideInInspector]
	public bool isThisFrameSkip = false;
	
	/// <summary>
	/// Current Android activity, fetched in Start; the reportScore and showLeaderboard calls go to
	/// it, so Start must have run before them.
	/// </summary>
	AndroidJavaObject jo;
	
	/// <summary>
	/// Set by the popup button handlers and cleared at the end of LateUpdate, so in LateUpdate a
	/// tap that hit a game-over button is not also taken as a retry.
	/// </summary>
	bool anyButtonDown = false;
	public bool isGameoverCounting = false;
	
	
	private void Awake(){
		CV = this;
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		// Aspect ratio, width over height: 1280×720 gives about 1.78; Building uses it for its
		// start x and its reset threshold.
		halfWidth = (float)Screen.width/Screen.height;
		
		colorBlood = new Color(1f, 0.2f, 0.2f, 1f);
		colorSoul = new Color(0.3569f, 0.9059f, 0.9882f, 1f);
		
		LoadHighScore();
		LoadHighMaxCombo();
		
		// Collected once; GetComponentsInChildren includes the popup's own transform, so toggling
		// the list also toggles the popup object.
		goChildren = scriptGameOver.GetComponentsInChildren<Transform>();
	}
	
	private void Start(){
		jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Goes straight to the main menu only when no object tagged LoadingScene is present.
		if(GameObject.FindGameObjectWithTag("LoadingScene") == null){
			SetLoadingToMainMenu();
		}
	}
	
	private void InitConst(){
		//init fscore
		fscore = 0f;
		displacement = 0f;
		enemyKills = 0;
		themaNum = 1;
		comboNum = 0;
		maxCombo = 0;
	}
	public void SetLoadingToMainMenu(){
		systemState = SystemState.MainMenu;
		SoundManager.SM.PlayBgmSeq();
		StartProducing.SP.InitMainMenu();
		ProcessRatingApp();
	}
	
	private void Update(){
		if(systemState == SystemState.Play){
			//increase score
			displacement += Time.deltaTime * RunningSpeed * scoreRate;
			// At speed 1.8 and rate 7, score and displacement each grow by 12.6 per second; the
			// score is capped at 9999999.
			fscore += Time.deltaTime * RunningSpeed * scoreRate;
			
			if(fscore > 9999999f)
				fscore = 9999999f;
			
			//combo maintain over time out
			if(timerCombo > 4f){
				// A timerCombo above 4 means no AddComboNum for 4 s; SetComboEnd pins it at
				// exactly 4, so neither branch runs again until the next hit.
				SetComboEnd();
			}
			
			if(timerCombo < 4f)
				timerCombo += Time.deltaTime;
			
		}
		else if(systemState == SystemState.PlayEnd){
		}
		
		// Escape steps back according to state: the quit popup on the menu, pause while playing,
		// and the menu from pause or the game-over screen.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(systemState == SystemState.MainMenu){
				scriptQuit.OpenPopUp();
			}
			else if(systemState == SystemState.Play){
				SetPause();
			}
			else if(systemState == SystemState.Pause){
				SetPauseToMainMenu();
			}
			else if(systemState == SystemState.PlayEnd){
				SetPlayEndToMainMenu();
			}
		}
	}
	private void LateUpdate(){
		if(systemState == SystemState.Pause){
			// Uses real time because timeScale is 0 while paused, and ignores taps in the first
			// 0.08 s of the pause.
			if( Time.realtimeSinceStartup - pauseStartTime > 0.08f &&  
				Input.GetMouseButtonDown(0) )
				SetPause();
		}
		else if(	systemState == SystemState.PlayEnd &&
					!anyButtonDown && 
					!isGameoverCounting && 
					Input.GetMouseButtonDown(0)){
			// A tap on the game-over screen retries unless a popup button set anyButtonDown or
			// isGameoverCounting is set.
			SetPlayEndToPlay();
		}
		
		if(anyButtonDown)
			anyButtonDown = false;
	}
	
	public void AddComboNum(){
		timerCombo = 0f;
		
		comboNum++;
		if(comboNum > maxCombo)
			maxCombo = comboNum;
		
		ComboDisplay.CD.SetScore(comboNum);
		
		// Plays the combo sound on every tenth hit in a row.
		if(comboNum%10 == 0)
			SoundManager.SM.ComboOn.Play();
	}
	
	public void SetComboEnd(){
		timerCombo = 4f;
		comboNum = 0;
		RunnerPlayer.RP.isComboOn = false;
	}
	
	public int AddScore(float baseScore){
		float score = baseScore;
		
		// The combo bonus is added by tier, then the total is doubled in bloody mode and
		// multiplied by 5: base 10 at combo 45 gives 30, then 60 in bloody mode, then 300.
		if(RunnerPlayer.RP.isComboOn){
			if(comboNum < 30){
				score += 10f;
			}
			else if(comboNum < 60){
				score += 20f;
			}
			else if(comboNum < 90){
				score += 30f;
			}
			else if(comboNum < 120){
				score += 40f;
			}
			else if(comboNum < 200){
				score += 50f;
			}
			else{
				score += 60f;
			}
		}
		
		if(RunnerPlayer.RP.isBloodyMode)
			score *= 2.0f;
		
		score *= 5f;
		
		fscore += score;
		return (int)score;
	}
	
	public void SetState(SystemState newState){
		// Repeating the current state does nothing; only entering PlayEnd runs a transition here,
		// and other states just take the new value.
		if(systemState == newState)
			return;
		
		if(newState == SystemState.PlayEnd)
			SetPlayToPlayEnd();
		
		systemState = newState;
	}
	
	public void SetPlayToPlayEnd(){
		//high score check
		if((int)fscore > highScore)
		{
			SaveHighScore((int)fscore);
		}
		
		if(maxCombo > highMaxCombo){
			SaveHighMaxCombo();
		}
		
		//player running speed become 0f
		RunningSpeed = 0f;
		
		//play ending process
		isPlayingGame = false;
		
		////////
		////popup tail
		////reset edit
		///
		for(int i=0;i<goChildren.Length;++i){
			goChildren[i].gameObject.active = true;
		}
		
		scriptGameOver.OpenPopUp();
		
		//default outer out
		tempVector.Set(-10000f, 0f, 0f);
		
		// Moving HUD parts to x = -10000 hides them without deactivating them.
		pauseButton.localPosition = tempVector;
		gauge.localPosition = tempVector;
		scoreDisplay.localPosition = tempVector;
		combo.localPosition = tempVector;
		bloodyTimer.localPosition = tempVector;
		
		SoundManager.SM.GameOver.Play();
		
		// Forces a garbage collection at most once every 5 minutes, and only at game over.
		if(Time.time - gcCollectTime > 60f * 5f)
		{
			System.GC.Collect();
			gcCollectTime = Time.time;
		}
		
		//google play leaderboard
		jo.Call("reportScore", (int)fscore, maxCombo);
	}
	
	///////
	/////play start and retry execution function bundle
	/////
	public void SetMainMenuToPlay(){
		systemState = SystemState.Play;
		
		playerScript.InitPlayState();
		
		InitConst();
		
		tempVector.Set(-10000f, 0f, 0f);
		title.localPosition = tempVector;
		menubar.localPosition = tempVector;
		
		tempVector.Set(0f, 0f, 0f);
		pauseButton.localPosition = tempVector;
		tempVector.Set(0f, 0f, 0f);
		gauge.localPosition = tempVector;
		bloodyTimer.localPosition = tempVector;
		combo.localPosition = tempVector;
		
		//aditional executions
		scriptFadeOutButton.Init();
		scriptBgTreeManager.InitSpawnTime();
		
		//showing score
		tempVector.Set(0f, 0f, 0f);
		scoreDisplay.localPosition = tempVector;
	}
	
	public void SetPauseToMainMenu(){
		systemState = SystemState.MainMenu;
		
		// timeScale goes back to 1 first because the pause had set it to 0.
		Time.timeScale = 1f;
		
		pauseScreen.Translate(Vector3.right*-10000f);
		pauseScreen.gameObject.active = false;
		pauseScreenBack.gameObject.active = false;
		
		tempVector.Set(0f, 0f, 0f);
		pauseButton.localPosition = tempVector;
		
		SoundManager.SM.SetMuteOnOff();
		
		InitConst();
		
		// buildingIndex must be 0 before the two Init calls, so the first building gets index 0's
		// layout and the second gets index 1's, placed after the first.
		Building.buildingIndex = 0;
		
		playerScript.InitMainMenuState();
		ObjectSpawner.OS.Init();

		seq1Script.Init();
		seq2Script.Init();
		
		ShurikenSpawner.SS.Init();
		////////
		tempVector = Vector3.zero;
		title.localPosition = tempVector;
		menubar.localPosition = tempVector;
		
		tempVector.Set(-10000f, 0f, 0f);
		pauseButton.localPosition = tempVector;
		
		scriptGameOver.Close();
		
		////////
		////game over popup children
		for(int i=0;i<goChildren.Length;++i){
			goChildren[i].gameObject.active = false;
		}
		
		
		///////default location
		gauge.localPosition = tempVector;
		scoreDisplay.localPosition = tempVector;
		combo.localPosition = tempVector;
		bloodyTimer.localPosition = tempVector;
		
		////
		///black fadeout set
		scriptFadeOutButton.SetInvisible();
		
		////MainMenu init:: variable init
		StartProducing.SP.InitMainMenu();
	}
	
	public void SetPlayEndToMainMenu(){
		systemState = SystemState.MainMenu;
		
		InitConst();
		
		Building.buildingIndex = 0;
		
		playerScript.InitMainMenuState();
		ObjectSpawner.OS.Init();
		
		seq1Script.Init();
		seq2Script.Init();
		
		ShurikenSpawner.SS.Init();
		////////
		tempVector = Vector3.zero;
		title.localPosition = tempVector;
		menubar.localPosition = tempVector;
		
		tempVector.Set(-10000f, 0f, 0f);
		pauseButton.localPosition = tempVector;
		
		scriptGameOver.Close();
		
		////////
		////game over popup children
		for(int i=0;i<goChildren.Length;++i){
			goChildren[i].gameObject.active = false;
		}

		
		///////default location
		pauseButton.localPosition = tempVector;
		gauge.localPosition = tempVector;
		scoreDisplay.localPosition = tempVector;
		combo.localPosition = tempVector;
		bloodyTimer.localPosition = tempVector;
		
		////
		///black fadeout set
		scriptFadeOutButton.SetInvisible();
		
		////MainMenu init:: variable init
		StartProducing.SP.InitMainMenu();
	}
	
	public void SetPlayEndToPlay(){
		systemState = SystemState.Play;
		
		playerScript.InitPlayState();
		
		InitConst();
		ObjectSpawner.OS.Init();
		Building.buildingIndex = 0;
		
		seq1Script.Init();
		seq2Script.Init();
		
		ShurikenSpawner.SS.Init();
		////////
		
		tempVector.Set(0f, 0f, 0f);
		pauseButton.localPosition = tempVector;
		
		tempVector = Vector3.zero;
		gauge.localPosition = tempVector;
		scoreDisplay.localPosition = tempVector;
		combo.localPosition = tempVector;
		bloodyTimer.localPosition = tempVector;
		
		scriptGameOver.Close();
		
		////////
		////game over popup children
		for(int i=0;i<goChildren.Length;++i){
			goChildren[i].gameObject.active = false;
		}		
		
		/////////
		///black fadeout start
		scriptFadeOutButton.Init();
		
		scriptBgTreeManager.InitSpawnTime();
		
		SoundManager.SM.PlayBgmSeq();
	}
	
	public void SetPause(){
		// Toggles the state: a call while paused resumes play, and a call in any other state
		// enters Pause.
		if(systemState != SystemState.Pause){
			systemState = SystemState.Pause;
			
			GameSpeed = 0f;
			
			// GameSpeed and timeScale both drop to 0, which stops time-scaled movement; the pause
			// screen is shifted 10000 right to appear, and back when play resumes.
			Time.timeScale = 0f;
			
			pauseStartTime = Time.realtimeSinceStartup;
			
			pauseScreen.Translate(Vector3.right*10000f);
			tempVector.Set(-10000f, 0f, 0f);
			pauseButton.localPosition = tempVector;
			
			pauseScreen.gameObject.active = true;
			pauseScreenBack.gameObject.active = true;
		}
		else{
			systemState = SystemState.Play;
			
			GameSpeed = 1f;
			
			Time.timeScale = 1f;
			
			pauseScreen.gameObject.active = false;
			pauseScreenBack.gameObject.active = false;
			
			pauseScreen.Translate(Vector3.right*-10000f);
			tempVector.Set(0f, 0f, 0f);
			pauseButton.localPosition = tempVector;
		}
		
		SoundManager.SM.SetMuteOnOff();
	}
	
	
	private void OnApplicationPause(bool pause){
		// Sending the app to the background during play pauses the run, and it stays paused when
		// the app returns.
		if(pause && systemState == SystemState.Play){
			SetPause();
		}
	}
	
	
	
	public void OpenFacebook(){
		Application.OpenURL("http://www.facebook.com/samplestudiopage");
	}
	
	public void OpenTwitter(){
		Application.OpenURL("http://www.twitter.com/samplestudioninja");
	}
	
	/////
	///Credit
	/// 
	public void CreditButtonUp(){
		SoundManager.SM.Rollpaper.Play();
		scriptCredit.OpenPopUp();
	}
	
	/// <summary>
	/// Games the over screen button down.
	/// Event!! 
	/// when the game touch button pressed
	/// this will be true
	/// </summary>
	public void GameOverScreenButtonDown(){
		anyButtonDown = true;
	}
	
	public void FacebookButtonUp(){
		anyButtonDown = true;
		
		// Without a valid session this press only starts a login; sharing happens on a later
		// press.
		if(FacebookAndroid.isSessionValid() == false)
		{
			///
			///try login
			FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
			
			string[] permission = {"publish_stream"};
			FacebookAndroid.loginWithRequestedPermissions(permission);
		}
		else
		{
			///
			///share here
			Dictionary<string, string> dic = new Dictionary<string, string>();
			
			dic.Add(
				"link", "http://www.facebook.com/samplestudiopage"
			        );
			
			dic.Add(
				"picture", "http://media.example/2012/08/icon_512x512.png"
			        );
			
			// The shared name includes the run's current score and best combo.
			dic.Add(
				"name",    
				   "I just got up to "+ (int)fscore + " points and "+maxCombo+
				   " hits in \"Blind Ninja : Sing\"!"
			        );
			
			dic.Add(
				"caption", "This game is SO AWESOME!"
			        );
			
			dic.Add(
				"description", 
				 "Get \"Blind Ninja : Sing\" on Google Play. See screenshots and ratings, and read customer reviews."
			        );
			
			FacebookAndroid.showDialog(
				"stream.publish",
				dic
				);
		}
	}
	
	public void TwitterButtonUp(){
		anyButtonDown = true;
	}
	
	public void HomeButtonUp(){
		anyButtonDown = true;
		SetPlayEndToMainMenu();
	}
	
	public void LeaderboardButtonUp(){
		anyButtonDown = true;
		jo.Call("showLeaderboard");
	}
	
	
	public void SaveHighScore(int score){
		highScore = score;
		PlayerPrefs.SetInt("HighScore", highScore);
	}
	
	public void LoadHighScore(){
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first launch starts with a high
		// score of 0.
		highScore = PlayerPrefs.GetInt("HighScore");
	}
	
	public void SaveHighMaxCombo(){
		highMaxCombo = maxCombo;
		PlayerPrefs.SetInt("HighMaxCombo", highMaxCombo);
	}
	
	public void LoadHighMaxCombo(){
		highMaxCombo = PlayerPrefs.GetInt("HighMaxCombo");
	}
	
	///////////
	///PlayNum check
	///
	private void ProcessRatingApp(){
		// A PlayNum of -1 turns the rating prompt off; otherwise the count rises on each entry
		// from loading, and the prompt opens every third entry once the high score reaches 50000.
		int playNum = PlayerPrefs.GetInt("PlayNum");
		
		//do not ask anymore!
		if(playNum == -1)
			return;
		
		playNum++;
		PlayerPrefs.SetInt("PlayNum", playNum);
		
		if( playNum%3 == 0 && highScore >= 50000 ){   ////이 수치는 변경할 수 있음
			scriptRating.OpenPopUp();
		}
	}
	
	public void OpenRatePage(){
		Application.OpenURL("market://details?id=com.samplestudio.BlindNinja");
		// Setting -1 stops all further rating prompts.
		PlayerPrefs.SetInt("PlayNum", -1);
	}
}

/*
 * Signs the local user in through Unity's Social API on Start, then loads their friends and logs
 * them; results go to Debug.Log and Log.logInstance. GCM exposes this instance for score reports
 * and the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterManager : MonoBehaviour
{
	public static GameCenterManager GCM;
	
	// Use this for initialization
	private void Awake () {
		GCM = this;
	}
	
	void Start()
	{
		Social.localUser.Authenticate(HandleAuthenticated);
	}
	
	void HandleAuthenticated(bool success)
	{
		Debug.Log("Social.localUser.Authenticate() - success:" + success);
		Log.logInstance.AddLog("Social.localUser.Authenticate() - success:" + success);
		
		if(success)
		{
			Social.localUser.LoadFriends(HandleFriendsLoaded);
		}
	}
	
	void HandleFriendsLoaded(bool success)
	{
		Log.logInstance.AddLog("Social.localUser.LoadFriends() - success:" + success);
		foreach(IUserProfile up in Social.localUser.friends)
		{
			Log.logInstance.AddLog("friend : " + up.ToString());
		}
	}
	
	public void ReportScore(string leaderboardId, long score)
	{
		
		
		// Scores are sent only after sign-in has succeeded; otherwise the call does nothing.
		if(Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboardId, HandleScoreReported);
		}
	}
	
	public void HandleScoreReported(bool success)
	{
		Log.logInstance.AddLog("Social.ReportScore() - success:" + success);
	}
	
	public void ShowLeaderboard()
	{
		Log.logInstance.AddLog("Social.localUser.authenticated is "
			+ Social.localUser.authenticated);
		
		Social.ShowLeaderboardUI();
	}
	
	void OnGUI()
	{
	}
}

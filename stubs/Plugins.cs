// Stand-ins for the Android plug-ins: Prime31's FacebookAndroid (a sign-in and share service) and Unity's Android bridge, behind which the
// game's activity talks to Google Play's leaderboard. Neither reaches a service: they print what the game sends.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
	static bool sessionValid;

	internal static void Reset()
	{
		sessionValid = false;
	}

	/// <summary>False until a login.</summary>
	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void init(string appId)
	{
		Debug.Log("FacebookAndroid.init " + appId);
	}

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		Debug.Log("FacebookAndroid.login " + string.Join(",", permissions));
		sessionValid = true;
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		Debug.Log("FacebookAndroid.showDialog " + dialogType);
		foreach (KeyValuePair<string, string> pair in options)
			Debug.Log("  " + pair.Key + ": " + pair.Value);
	}
}

public class AndroidJavaObject
{
	protected string javaName;

	public AndroidJavaObject(string javaName)
	{
		this.javaName = javaName;
	}

	public T GetStatic<T>(string fieldName)
	{
		object field = new AndroidJavaObject(javaName + "." + fieldName);
		// Only an AndroidJavaObject comes back here, and any other T gives default, whereas Unity
		// reads the Java field.
		return field is T ? (T)field : default(T);
	}

	/// <summary>Prints the method and its arguments.</summary>
	public void Call(string methodName, params object[] args)
	{
		Debug.Log("Android " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
	}
}

public class AndroidJavaClass : AndroidJavaObject
{
	public AndroidJavaClass(string className) : base(className) { }
}

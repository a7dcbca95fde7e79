// The engine's part for a player: launches the game (the loading scene, then "Main2"), and turns typed commands into frames with input.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Host
{
	/// <summary>The buttons that act outside the main menu, where the original used its UI kit's buttons: each, while its object is on screen, sends its message to ConstVariable.</summary>
	static readonly string[,] pressMessages = { { "pause", "PauseIcon", "SetPause" }, { "home", "Home", "HomeButtonUp" }, { "facebook", "Facebook", "FacebookButtonUp" },
		{ "twitter", "Twitter", "TwitterButtonUp" }, { "leaderboard", "Leaderboard", "LeaderboardButtonUp" } };
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	Vector3 mouse;

	public Host(string playerPrefsFile, int seed)
	{
		Engine.Reset(playerPrefsFile, seed);
		Building.buildingIndex = 0; // as in a new process
		Engine.RegisterScene("Main2", Scenes.BuildMain);
		Engine.BuildScene(Scenes.BuildLoading);
	}

	public void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60f); i > 0 && !Engine.HasQuit; i--)
			Engine.Step(mouse, false, false);
	}

	/// <summary>A tap at a pixel of the 960x640 screen, from the bottom left: pressed for a frame, then released.</summary>
	public void Click(float x, float y)
	{
		Hold(x, y, 0f);
	}

	public void Hold(float x, float y, float seconds)
	{
		if (!OnScreen(x, y))
			throw new ArgumentException(string.Format(inv, "{0} {1} is off the screen", x, y));
		mouse = new Vector3(x, y, 0f);
		int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
		for (int i = 0; i < frames; i++)
			Engine.Step(mouse, true, false);
		Engine.Step(mouse, false, false);
	}

	/// <summary>A tap on the named object's place on the screen.</summary>
	public void Click(string name)
	{
		Vector3 p = ScreenPoint(name);
		Click(p.x, p.y);
	}

	static bool OnScreen(float x, float y)
	{
		return x >= 0f && x <= Screen.width && y >= 0f && y <= Screen.height;
	}

	/// <summary>The named object's place on the screen (its collider's centre if it has one).</summary>
	static Vector3 ScreenPoint(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null || Camera.main == null)
			throw new ArgumentException("no object " + name + " on screen");
		BoxCollider box = go.GetComponent<BoxCollider>();
		return Camera.main.WorldToScreenPoint(box != null ? go.transform.TransformPoint(box.center) : go.transform.position);
	}

	public void Escape()
	{
		Engine.Step(mouse, false, true);
	}

	public void Press(string name)
	{
		for (int i = 0; i < pressMessages.GetLength(0); i++)
		{
			if (pressMessages[i, 0] != name || ConstVariable.CV == null)
				continue;
			Vector3 p = ScreenPoint(pressMessages[i, 1]);
			if (!GameObject.Find(pressMessages[i, 1]).active || !OnScreen(p.x, p.y))
				throw new ArgumentException("the " + name + " button is not on screen");
			ConstVariable.CV.SendMessage("GameOverScreenButtonDown");
			ConstVariable.CV.SendMessage(pressMessages[i, 2]);
			Engine.Step(mouse, false, false);
			return;
		}
		throw new ArgumentException("no button " + name);
	}

	/// <summary>Runs one command; returns what it shows (for show), else nothing.</summary>
	public string Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (w[0])
			{
			case "wait": Wait(float.Parse(w[1], inv)); break;
			case "click":
				if (w.Length >= 3)
					Click(float.Parse(w[1], inv), float.Parse(w[2], inv));
				else
					Click(w[1]);
				break;
			case "hold": Hold(float.Parse(w[1], inv), float.Parse(w[2], inv), float.Parse(w[3], inv)); break;
			case "key":
				if (w[1] != "escape")
					throw new ArgumentException("no key " + w[1]);
				Escape();
				break;
			case "press": Press(w[1]); break;
			case "show": return Show(string.Join(" ", w, 1, w.Length - 1));
			case "state": break;
			default: return "unknown command: " + w[0] + "\n";
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			return "error: " + e.Message + "\n";
		}
		return "";
	}

	/// <summary>The named object and its children: active, position, sprite, alpha, audio playing and volume.</summary>
	public string Show(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			return "no object " + name + "\n";
		StringBuilder sb = new StringBuilder();
		ShowTree(go.transform, "", sb);
		return sb.ToString();
	}

	static void ShowTree(Transform t, string indent, StringBuilder sb)
	{
		sb.Append(indent).Append(t.name).Append(t.gameObject.active ? " active " : " inactive ").Append(t.position);
		tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
		if (sprite != null)
			sb.Append(" sprite=").Append(sprite.collection.spriteDefinitions[sprite.spriteId].name).Append(" alpha=").Append(sprite.color.a.ToString("0.##", inv));
		AudioSource audio = t.GetComponent<AudioSource>();
		if (audio != null)
			sb.Append(" playing=").Append(audio.isPlaying).Append(" volume=").Append(audio.volume.ToString("0.##", inv));
		sb.Append('\n');
		foreach (Transform child in t.GetComponentsInChildren<Transform>(true))
			if (child.parent == t)
				ShowTree(child, indent + "  ", sb);
	}

	/// <summary>Game time, systemState, score, high score, combo and max combo, running speed, the player's state and height, blood, bloody mode, the listener's volume.</summary>
	public string Status()
	{
		ConstVariable cv = ConstVariable.CV;
		RunnerPlayer rp = RunnerPlayer.RP;
		if (cv == null || rp == null)
			return string.Format(inv, "time={0:0.00} loading", Time.time);
		return string.Format(inv, "time={0:0.00} state={1} score={2} high={3} combo={4} maxCombo={5} speed={6:0.00} player={7} y={8:0.00} blood={9:0} bloody={10} volume={11:0.##}",
			Time.time, cv.systemState, (int)cv.fscore, cv.highScore, cv.comboNum, cv.maxCombo, cv.RunningSpeed, rp.playerState, rp.trans.position.y, rp.curBlood, rp.isBloodyMode, AudioListener.volume);
	}
}

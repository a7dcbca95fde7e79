// The test helper: a new game as the start launches it, with a fixed seed and a temporary PlayerPrefs file, and a player's hands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine.Out and the CV and RP singletons are static, so only one game may run at a time and
/// Dispose hands Out back.
/// </summary>
public class Game : IDisposable
{
	public readonly Host Host;
	public readonly string Prefs;
	readonly bool ownPrefs;
	readonly StringWriter printed = new StringWriter();

	public Game(int seed = 1, string prefs = null)
	{
		// A prefs file passed in belongs to the caller, who may read it or launch again with it,
		// so only a temporary file is deleted.
		ownPrefs = prefs == null;
		Prefs = prefs ?? Path.GetTempFileName();
		// This is set before the Host is built, so anything printed while loading is captured too.
		Engine.Out = printed;
		Host = new Host(Prefs, seed);
	}

	public static ConstVariable CV { get { return ConstVariable.CV; } }
	public static RunnerPlayer Player { get { return RunnerPlayer.RP; } }

	/// <summary>The scripts of that type on active objects.</summary>
	public static T[] Live<T>() where T : Component
	{
		return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
	}

	/// <summary>What the game printed: URLs, the leaderboard, Facebook, exceptions.</summary>
	public string Printed { get { return printed.ToString(); } }

	public void ToMainMenu()
	{
		// The loading screen lasts between 4.9 and 5.2 s (see the launch test), so 5.5 s leaves
		// room for the switch.
		Host.Wait(5.5f);
		Assert.Equal(SystemState.MainMenu, CV.systemState);
	}

	/// <summary>From launch to a run whose start-up dash is over.</summary>
	public void StartRun()
	{
		ToMainMenu();
		Host.Click("PlayButton");
		Until(() => Player.stateStart >= 3, 4f);
		Assert.Equal(SystemState.Play, CV.systemState);
	}

	/// <summary>Frames with no input until the condition holds.</summary>
	public void Until(Func<bool> condition, float maxSeconds)
	{
		// At 60 frames a second, 4 s allows 240 frames, and the assertion fails when the condition
		// still does not hold after them.
		for (int i = (int)(maxSeconds * 60f); !condition(); i--)
		{
			Assert.True(i > 0, "the game did not get there in " + maxSeconds + " s");
			Frame();
		}
	}

	public void Frame(bool held = false, float x = 0f)
	{
		// The touch stays at y 320; x 100 is the left side (jump) and x 800 the right (slash).
		Engine.Step(new Vector3(x, 320f, 0f), held, false);
	}

	public void TapRight()
	{
		Host.Click(800f, 320f);
	}

	public void TapLeft()
	{
		Host.Click(100f, 320f);
	}

	/// <summary>A player's hands through a run: jumps when the roof ends just ahead, slashes what comes into reach.</summary>
	public bool Play(float seconds, Func<bool> until = null, bool slash = true)
	{
		int holdFrames = 0, jumps = 0, slashWait = 0;
		bool wasHeld = false;
		for (int i = (int)(seconds * 60f); i > 0 && (until == null || !until()); i--)
		{
			bool held = false;
			float x = 100f;
			if (Player.playerState == RunnerPlayer.PlayerState.Run)
				jumps = 0;
			slashWait--;
			if (holdFrames > 0)
			{
				holdFrames--;
				held = true;
			}
			else if (!wasHeld && CV.systemState == SystemState.Play)
			{
				float px = Player.trans.position.x;
				bool overGap = RoofEnd(px) == float.MaxValue;
				// This jumps when the roof ends within one frame's run plus 0.02; at a speed of 6
				// that is 0.02 + 6/60 = 0.12 units.
				if ((Player.playerState == RunnerPlayer.PlayerState.Run && RoofEnd(px) - px < 0.02f + CV.RunningSpeed / 60f)
					|| (Player.playerState == RunnerPlayer.PlayerState.FallDown && overGap && jumps == 1))
				{
					held = true;
					// A 20-frame hold (a third of a second) gives the higher jump.
					holdFrames = 20;
					jumps++;
				}
				else if (slash && slashWait <= 0 && SomethingInReach(px))
				{
					// Slashes are at least 8 frames apart.
					slashWait = 8;
					held = true;
					x = 800f;
				}
			}
			wasHeld = held;
			Frame(held, x);
		}
		return until != null && until();
	}

	static float RoofEnd(float px)
	{
		foreach (Building b in new[] { CV.seq1Script, CV.seq2Script })
		{
			// The 0.05 slack counts a player just short of a roof's left edge as on it, and the
			// end is set 0.125 before the edge so the jump starts in time.
			if (b.trans.position.x <= px + 0.05f && px <= b.trans.position.x + b.width)
				return b.trans.position.x + b.width - 0.125f;
		}
		// MaxValue means no roof under px, so the run check never jumps here and the fall check
		// reads it as a gap.
		return float.MaxValue;
	}

	/// <summary>An enemy or shuriken about to reach the player, or else a pot in reach when no enemy is near.</summary>
	static bool SomethingInReach(float px)
	{
		bool enemyNear = false, potInReach = false;
		foreach (Collider c in Live<Collider>())
		{
			Vector3 d = c.transform.position - Player.trans.position;
			// This skips colliders that are disabled or more than 0.05 behind the player.
			if (!c.enabled || d.x < -0.05f)
				continue;
			if (c.gameObject.layer == LayerMask.NameToLayer("EnemyAttack") && d.x < 1f)
			{
				enemyNear = true;
				if (d.x < 0.3f && d.y > -0.3f && d.y < 0.45f)
					return true;
			}
			else if (c.gameObject.layer == LayerMask.NameToLayer("Enemy") && c.tag == "Pot" && d.x < 0.3f && Math.Abs(d.y) < 0.2f)
				potInReach = true;
		}
		// Pots are left alone while an enemy attack is within 1 unit, which keeps the slash free
		// for it.
		return potInReach && !enemyNear;
	}

	public void Dispose()
	{
		Engine.Out = Console.Out;
		if (ownPrefs)
			File.Delete(Prefs);
		// Out is restored and the file deleted first, so a failure here still leaves no state
		// behind.
		Assert.DoesNotContain("Exception", Printed);
	}
}

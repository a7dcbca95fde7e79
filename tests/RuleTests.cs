// The rules that the jobs rest on: scoring, records, the launch count, the roofs, the camera quake, the combo, pause, the slash and bloody mode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class RuleTests
{
	/// <summary>A shuriken from the game's pool, its warning placed on the player.</summary>
	static Shuriken ShurikenOnPlayer()
	{
		Transform s = PoolManager.Pools["Pool"].Spawn(GameObject.Find("Shuriken").transform, Vector3.zero, Quaternion.identity);
		s.position = Player.trans.position + Vector3.up * 0.1f;
		return s.GetComponent<Shuriken>();
	}

	[Fact]
	public void AddScore_GivesFiveTimesTheBasePlusTheComboTierDoubledInBloodyMode()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			float before = CV.fscore;
			// With the combo off the score is five times the base, so 30 gives 150. The return
			// value and the change in fscore must match.
			Assert.Equal(150, CV.AddScore(30f));
			Assert.Equal(before + 150f, CV.fscore, 1);
			Player.isComboOn = true;
			// The pairs sit on both sides of each tier edge. Each full 30 combo adds 50 up to 120,
			// so 0 gives 200, 30 gives 250 and 120 gives 400, and 200 reaches the next step, 450.
			int[] combos = { 0, 29, 30, 59, 60, 89, 90, 119, 120, 199, 200 };
			int[] scores = { 200, 200, 250, 250, 300, 300, 350, 350, 400, 400, 450 };
			for (int i = 0; i < combos.Length; i++)
			{
				CV.comboNum = combos[i];
				Assert.Equal(scores[i], CV.AddScore(30f));
			}
			// Bloody mode doubles the whole sum. Combo 30 gives 250 × 2 = 500, and with the combo
			// off it gives 150 × 2 = 300.
			Player.isBloodyMode = true;
			CV.comboNum = 30;
			Assert.Equal(500, CV.AddScore(30f));
			Player.isComboOn = false;
			Assert.Equal(300, CV.AddScore(30f));
		}
	}

	[Fact]
	public void Records_HighScoreAndHighComboOutliveTheLaunchAndOnlyRise()
	{
		// Two Game instances share one prefs file so that they act as two launches of the game.
		string prefs = Path.GetTempFileName();
		using (Game g = new Game(1, prefs))
		{
			g.StartRun();
			CV.fscore = 1234.5f;
			CV.maxCombo = 7;
			CV.SetState(SystemState.PlayEnd);
		}
		using (Game g = new Game(1, prefs))
		{
			g.StartRun();
			// The stored high score is the whole part of 1234.5. It was saved when the first run
			// reached PlayEnd.
			Assert.Equal(1234, CV.highScore);
			Assert.Equal(7, CV.highMaxCombo);
			// Lower results in the second run must leave both records as they were.
			CV.fscore = 1000f;
			CV.maxCombo = 3;
			CV.SetState(SystemState.PlayEnd);
			Assert.Equal(1234, CV.highScore);
			Assert.Equal(7, CV.highMaxCombo);
		}
		Assert.Contains("HighScore=1234", File.ReadAllText(prefs));
		File.Delete(prefs);
	}

	[Fact]
	public void LaunchCount_AsksForARatingOnEveryThirdLaunchOnlyFromFiftyThousand()
	{
		// Both sides of the 50000 line are tested: exactly 50000 asks for a rating and 49999 never
		// does.
		foreach (int highScore in new[] { 50000, 49999 })
		{
			string prefs = Path.GetTempFileName();
			File.WriteAllText(prefs, "HighScore=" + highScore);
			List<int> asked = new List<int>();
			for (int launch = 1; launch <= 6; launch++)
			{
				using (Game g = new Game(1, prefs))
				{
					g.ToMainMenu();
					// The rating panel gets a second to move in. An x of 0 counts as shown.
					g.Host.Wait(1f);
					if (CV.scriptRating.transform.localPosition.x == 0f)
						asked.Add(launch);
				}
				// PlayNum is written on every launch, whether or not a rating is asked for.
				Assert.Contains("PlayNum=" + launch, File.ReadAllText(prefs));
			}
			Assert.Equal(highScore >= 50000 ? new[] { 3, 6 } : new int[0], asked);
			File.Delete(prefs);
		}
	}

	[Fact]
	public void Roofs_NewRoofsKeepTheGapHeightAndWidthRulesAndCarryTheirSpawns()
	{
		using (Game g = new Game(4))
		{
			g.StartRun();
			// Neither death nor enemies may end the run, so the full 60 s can recycle many roofs.
			Player.IsInvincible = true;
			Player.IgnoreEnemy = true;
			Building[] roofs = { CV.seq1Script, CV.seq2Script };
			float[] lastX = roofs.Select(b => b.trans.position.x).ToArray();
			int resets = 0;
			g.Play(60f, () =>
			{
				for (int i = 0; i < 2; i++)
				{
					Building b = roofs[i], other = b.otherBuildingScript;
					// A roof is recycled when its x jumps forward past the value it had on the
					// last frame.
					if (b.trans.position.x > lastX[i])
					{
						resets++;
						// The width must be a multiple of 0.5 from 2 to 5.5.
						Assert.True(b.width * 2f == Mathf.Ceil(b.width * 2f) && b.width >= 2f && b.width <= 5.5f, "width " + b.width);
						Assert.True(b.leftGap >= 0.5f - 1e-4f, "gap " + b.leftGap);
						// The new roof starts at least leftGap past the right end of the other
						// roof, so the two never overlap.
						Assert.True(b.trans.position.x >= other.trans.position.x + other.width + b.leftGap - 1e-3f);
						Assert.InRange(b.trans.position.y, 0.1f - 1e-3f, 1.2f + 1e-3f);
						Assert.InRange(b.trans.position.y - other.trans.position.y, -1.01f, 1.11f);
						// There is one pot per whole 3 units of width and one scarecrow per whole
						// 2 units, and scarecrows only on roofs that don't collapse. A width of
						// 5.5 gives 1 pot and 2 scarecrows, and a width of 2 gives 0 pots and 1
						// scarecrow.
						Assert.True(b.GetComponentsInChildren<Pot>().Length == (int)(b.width / 3f));
						if (!b.isCollapse)
							Assert.Equal((int)(b.width / 2f), b.GetComponentsInChildren<EnemyScarecrow>().Length);
					}
					lastX[i] = b.trans.position.x;
				}
				// Returning false keeps Play running for the whole 60 s.
				return false;
			}, false);
			Assert.True(resets >= 20);
		}
	}

	[Fact]
	public void Roofs_ACollapsingRoofFallsOnceThePlayerPassesItsLeftEndWithAQuake()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			Building next = CV.seq2Script;
			next.isCollapse = true;
			float y = next.trans.position.y;
			// Play returns true once the player's x passes the roof's left end within 5 s. At that
			// moment the roof hasn't yet dropped.
			Assert.True(g.Play(5f, () => Player.trans.position.x > next.trans.position.x));
			Assert.Equal(y, next.trans.position.y);
			float camera = Camera.main.transform.position.y;
			bool quaked = false;
			// A quake shows as a step of more than 0.009 in camera height between one frame and
			// the next.
			for (int i = 0; i < 30; i++)
			{
				g.Frame();
				quaked |= Math.Abs(Camera.main.transform.position.y - camera) > 0.009f;
				camera = Camera.main.transform.position.y;
			}
			Assert.True(next.trans.position.y < y);
			Assert.True(quaked);
		}
	}

	[Fact]
	public void Quake_EachQuakeEndsWhereTheCameraStood()
	{
		using (Game g = new Game())
		{
			g.ToMainMenu();
			Transform camera = Camera.main.transform;
			// With FenceCamera off, only the quake moves the camera, so any drift would come from
			// the quake.
			camera.GetComponent<FenceCamera>().enabled = false;
			float y = camera.position.y;
			// The second quake checks that the camera starts from, and returns to, the same height
			// again.
			for (int i = 0; i < 2; i++)
			{
				CameraQuake.CQ.SetQuakeOn(0.01f, 0.2f);
				g.Host.Wait(0.3f);
				Assert.Equal(y, camera.position.y, 4);
			}
		}
	}

	[Fact]
	public void Speed_TheRunStartsFasterWithAHigherHighScore()
	{
		// Higher stored high scores give a faster start: 0 gives 1.6 and 100000 gives 2.4.
		float[] speeds = { 1.6f, 1.8f, 2f, 2.2f, 2.4f };
		int[] highScores = { 0, 10000, 20000, 40000, 100000 };
		for (int i = 0; i < speeds.Length; i++)
		{
			string prefs = Path.GetTempFileName();
			File.WriteAllText(prefs, "HighScore=" + highScores[i]);
			using (Game g = new Game(1, prefs))
			{
				g.StartRun();
				Assert.Equal(speeds[i], CV.RunningSpeed, 2);
				g.Play(1f);
				// The speed must rise within the first second of the run.
				Assert.True(CV.RunningSpeed > speeds[i]);
			}
			File.Delete(prefs);
		}
	}

	[Fact]
	public void Combo_EndsFourSecondsAfterTheLastKill()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			Player.IsInvincible = true;
			Player.IgnoreEnemy = true;
			Player.isComboOn = true;
			CV.AddComboNum();
			// The second kill comes at 2 s and restarts the four-second window. At 3.9 s after it
			// the combo still stands, and at 4.1 s it has ended.
			g.Host.Wait(2f);
			CV.AddComboNum();
			g.Host.Wait(3.9f);
			Assert.Equal(2, CV.comboNum);
			Assert.True(Player.isComboOn);
			g.Host.Wait(0.2f);
			Assert.Equal(0, CV.comboNum);
			Assert.False(Player.isComboOn);
			// maxCombo keeps the 2 after comboNum drops to 0.
			Assert.Equal(2, CV.maxCombo);
			g.Host.Wait(1f);
			Assert.False(GameObject.Find("ComboLabel").active);
		}
	}

	[Fact]
	public void Pause_IgnoresTapsForItsFirstMomentAndTheGamePausesWhenTheAppDoes()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			g.Host.Press("pause");
			// A tap at once after pausing is ignored, but a tap 0.1 s later resumes the run.
			g.TapLeft();
			Assert.Equal(SystemState.Pause, CV.systemState);
			g.Host.Wait(0.1f);
			g.TapRight();
			Assert.Equal(SystemState.Play, CV.systemState);
			Assert.Equal(RunnerPlayer.PlayerState.Run, Player.playerState);
			// When the app pauses, the game pauses too and timeScale is set to 0.
			Engine.ApplicationPause(true);
			Assert.Equal(SystemState.Pause, CV.systemState);
			Assert.Equal(0f, UnityEngine.Time.timeScale);
		}
	}

	[Fact]
	public void Slash_HitsOnlyInTheStepAfterTheTapAndGuardsTheNextTwoFrames()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			Pot pot = null;
			// The pot must be between 0.7 and 0.8 ahead of the player when the tap happens.
			g.Until(() => (pot = Live<Pot>().FirstOrDefault(p => p.transform.position.x - Player.trans.position.x is > 0.7f and < 0.8f)) != null, 3f);
			g.TapRight();
			g.Until(() => pot.transform.position.x < Player.trans.position.x, 1f);
			// The pot is still live after the player passes it, so the slash missed a target at
			// that range.
			Assert.True(pot.collider.enabled);

			g.Frame(true, 800f);
			// This shuriken lands inside the two guarded frames after the slash. It is cleared and
			// the player survives.
			Shuriken guarded = ShurikenOnPlayer();
			g.Frame();
			g.Frame();
			Assert.NotEqual(RunnerPlayer.PlayerState.Die, Player.playerState);
			Assert.False(guarded.gameObject.active);

			// Three frames after the slash the guard is over, so the next shuriken kills.
			g.TapRight();
			g.Frame();
			g.Frame();
			g.Frame();
			ShurikenOnPlayer();
			g.Frame();
			g.Frame();
			Assert.Equal(RunnerPlayer.PlayerState.Die, Player.playerState);
		}
	}

	[Fact]
	public void BloodyMode_AFullGaugeDrainsIntoTenSecondsAHitCostsFiveAndItEnds()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			Player.IsInvincible = true;
			float speed = CV.RunningSpeed;
			// Eleven charges leave the gauge short, and the twelfth fills it.
			for (int i = 0; i < 11; i++)
				Player.ChargeBlood();
			Assert.Equal(0, Player.stateIndexBloodyMode);
			Player.ChargeBlood();
			Assert.Equal(1, Player.stateIndexBloodyMode);
			g.Until(() => Player.isBloodyMode, 1f);
			Assert.Equal(10f, Player.timerBloodyMode, 1);
			Assert.True(Player.isComboOn);

			ShurikenOnPlayer();
			g.Frame();
			g.Frame();
			// The first hit takes five seconds from the ten and resets the combo, but the player
			// doesn't die.
			Assert.InRange(Player.timerBloodyMode, 4.9f, 5f);
			Assert.Equal(0, CV.comboNum);
			Assert.True(Player.isBloodyMode);
			Assert.NotEqual(RunnerPlayer.PlayerState.Die, Player.playerState);
			ShurikenOnPlayer();
			g.Frame();
			g.Frame();
			// A second hit two frames later leaves the timer between 4.8 and 5, so it does not
			// take another five.
			Assert.InRange(Player.timerBloodyMode, 4.8f, 5f);

			g.Until(() => !Player.isBloodyMode, 5.1f);
			// When the mode ends, the speed returns to within 0.2 of what it was before and the
			// normal animation comes back.
			Assert.InRange(CV.RunningSpeed, speed, speed + 0.2f);
			Assert.Same(Player.NormalSpriteAnimation, Player.animPlayer.anim);
			Assert.Equal(0, Player.stateIndexBloodyMode);
		}
	}
}

// One test for each job of the game, through the start's scenes and frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each test builds a fresh Game, and its Dispose fails the test if anything printed contains
/// "Exception". Engine.Call and the coroutine runner print script exceptions instead of throwing
/// them, so without that check a test could pass while scripts threw.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Reads the name of the clip that clipId selects. It throws when the sprite has no animation
	/// or clipId is out of range, which fails the test instead of hiding a wrong state.
	/// </summary>
	static string ClipName(tk2dAnimatedSprite anim)
	{
		return anim.anim.clips[anim.clipId].name;
	}

	/// <summary>
	/// Reads the definition name at spriteId. Since tk2dBaseSprite.GetSpriteIdByName falls back to
	/// 0 for unknown names, a missing sprite shows up here as the collection's first name.
	/// </summary>
	static string SpriteName(tk2dBaseSprite sprite)
	{
		return sprite.collection.spriteDefinitions[sprite.spriteId].name;
	}

	[Fact]
	public void Launch_ShowsTheLoadingScreenForFiveSecondsThenTheMainMenu()
	{
		using (Game g = new Game())
		{
			// Waits of 4.9 s and then 0.3 s straddle the five-second mark. The menu must not
			// appear early, and it must appear by 5.2 s.
			g.Host.Wait(4.9f);
			Assert.Equal(SystemState.Loading, CV.systemState);
			Assert.NotNull(GameObject.Find("Logo"));
			g.Host.Wait(0.3f);
			Assert.Equal(SystemState.MainMenu, CV.systemState);
			Assert.Null(GameObject.Find("Logo"));
			Assert.True(GameObject.Find("PlayButton").active);
			Assert.True(GameObject.Find("TitleAnim").active);
			Assert.True(SoundManager.SM.BGM.isPlaying);
			g.Host.Wait(1f);
			Assert.Equal("Title_Play", ClipName(StartProducing.SP.animTitle));
		}
	}

	[Fact]
	public void PlayButton_FadesOutThenThePlayerStartsDashesAndTheHintsFade()
	{
		using (Game g = new Game())
		{
			g.ToMainMenu();
			g.Host.Click("PlayButton");
			g.Host.Wait(0.4f);
			Assert.Equal(SystemState.MainMenu, CV.systemState);
			// An alpha strictly between 0.01 and 0.99 shows the button is mid-fade 0.4 s after the
			// click, while the state is still MainMenu.
			Assert.InRange(StartProducing.SP.animPlayButton.color.a, 0.01f, 0.99f);
			g.Until(() => CV.systemState == SystemState.Play, 1f);
			Assert.False(GameObject.Find("PlayButton").active);
			Assert.Equal("Start", ClipName(Player.animPlayer));
			Assert.Equal(0f, CV.RunningSpeed);
			Assert.True(GameObject.Find("JumpHint").active && GameObject.Find("AttackHint").active);

			g.Until(() => Player.playerState == RunnerPlayer.PlayerState.Run, 2f);
			Assert.True(CV.RunningSpeed > Player.BaseVelocityX + 1f);
			// Until runs frames with the mouse up at x 0 and fails after maxSeconds·60 frames.
			// Here that is 120 frames to reach stateStart 3.
			g.Until(() => Player.stateStart == 3, 2f);
			Assert.Equal(-ConstVariable.halfWidth * 1.8f / 3f, Player.trans.position.x, 3);
			Assert.Equal(Player.BaseVelocityX, CV.RunningSpeed, 2);

			// Play is the scripted player. It returns true only if the condition became true
			// within 12 s, so the assertion fails if the jump hint never hides.
			Assert.True(g.Play(12f, () => !GameObject.Find("JumpHint").active));
			Assert.True(CV.systemState == SystemState.Play);
			Assert.False(GameObject.Find("AttackHint").active);
		}
	}

	[Fact]
	public void Run_RoofsLeapFrogWhileTheSpeedTheScoreAndTheCameraFollow()
	{
		// Seed 3 fixes Random, so the roof, pot and enemy layout is the same on every run, and the
		// later thresholds depend on it.
		using (Game g = new Game(3))
		{
			g.StartRun();
			float startSpeed = CV.RunningSpeed;
			float maxCamera = 0f;
			float x1 = CV.seq1Script.trans.position.x;
			HashSet<string> steps = new HashSet<string>();
			// The lambda runs once per frame before input is chosen. It gathers every step clip
			// name and the highest camera y seen until six buildings have been placed.
			Assert.True(g.Play(20f, () => { steps.UnionWith(Live<SoundStep>().Select(s => s.audio.clip.name)); maxCamera = Math.Max(maxCamera, Camera.main.transform.position.y); return Building.buildingIndex >= 6; }));
			Assert.Equal(SystemState.Play, CV.systemState);
			Assert.True(CV.seq1Script.trans.position.x != x1);
			Building back = CV.seq1Script.trans.position.x < CV.seq2Script.trans.position.x ? CV.seq1Script : CV.seq2Script;
			// The rear roof's partner must start at least half a unit past its far edge. The 0.001
			// allows float rounding, so a gap of 0.4999 still passes.
			Assert.True(back.otherBuildingScript.trans.position.x >= back.trans.position.x + back.width + 0.5f - 0.001f);
			Assert.True(CV.RunningSpeed > startSpeed);
			Assert.True(CV.fscore >= CV.displacement && CV.displacement > 50f);
			Assert.True(maxCamera > 0.7f);
			Assert.Equal(new[] { "SoundStep0", "SoundStep1" }, steps.OrderBy(n => n));
		}
	}

	[Fact]
	public void Jump_TapJumpsHoldJumpsHigherDoubleJumpsAndLands()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			Player.IsInvincible = true;
			float ground = Player.trans.position.y;
			// TapLeft clicks at x 100, below half of the 960-pixel screen width. InputManager
			// therefore reads it as a jump, and the state changes within that same click.
			g.TapLeft();
			Assert.Equal(RunnerPlayer.PlayerState.JumpUp, Player.playerState);
			float tapPeak = 0f;
			g.Until(() => { tapPeak = Math.Max(tapPeak, Player.trans.position.y); return Player.playerState == RunnerPlayer.PlayerState.Run; }, 2f);
			Assert.Equal(ground, Player.trans.position.y, 3);

			// Holding for 0.3 s keeps jumpPressed true across about 18 frames. The peak must beat
			// the tap's peak by more than 0.05.
			g.Host.Hold(100f, 320f, 0.3f);
			float holdPeak = 0f;
			g.Until(() => { holdPeak = Math.Max(holdPeak, Player.trans.position.y); return Player.playerState == RunnerPlayer.PlayerState.Run; }, 2f);
			Assert.True(holdPeak > tapPeak + 0.05f);

			// The hold, the 0.1 s release and the second hold give two separate presses.
			// Input.GetMouseButtonDown is true only on a frame where the button is held and was
			// not held on the previous frame, so without the release the second hold would not
			// count as a new jump.
			g.Host.Hold(100f, 320f, 0.1f);
			g.Host.Wait(0.1f);
			float firstHeight = Player.trans.position.y;
			g.Host.Hold(100f, 320f, 0.2f);
			Assert.Equal(RunnerPlayer.PlayerState.JumpUp, Player.playerState);
			Assert.True(Player.trans.position.y > firstHeight);
		}
	}

	[Fact]
	public void Attack_SlashBreaksAPotInReachForPointsWithItsEffects()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			Pot pot = null;
			// Waits for an enabled pot between 0.1 and 0.3 units ahead. That is inside the 0.3
			// reach Game.SomethingInReach uses, so one tap on the right half reaches it.
			g.Until(() => (pot = Live<Pot>().FirstOrDefault(p => p.collider.enabled && p.transform.position.x - Player.trans.position.x is > 0.1f and < 0.3f)) != null, 3f);
			g.TapRight();
			// TapRight sets attackHit. This extra frame lets the hit and spawn run before the
			// checks on the collider and effects.
			g.Frame();
			Assert.False(pot.collider.enabled);
			EffectPlusScore plus = Live<EffectPlusScore>().Single();
			// Only the first two digit sprites of the score popup are compared, with the lowest
			// digit at index 0.
			Assert.Equal(new[] { "Number_5", "Number_7" }, plus.NumbersSprite.Take(2).Select(SpriteName));
			Assert.Contains(Live<SelfDespawnOnAnimComplete>(), e => e.name == "EffectBlade(Clone)");
			g.Host.Wait(1f);
			Assert.False(pot.gameObject.active);
		}
	}

	[Fact]
	public void Attack_SlashKillsScarecrowsIntoPiecesAndSouls()
	{
		using (Game g = new Game(3))
		{
			g.StartRun();
			// Plays for up to 30 s with slashing on until a die-piece script of any of the three
			// kinds is live. Any such piece proves that one scarecrow was killed.
			Assert.True(g.Play(30f, () => Live<ScarescrowDiePiece0_0>().Length + Live<ScarescrowDiePiece1_0>().Length + Live<ScarescrowDiePiece2_0>().Length > 0));
			Assert.NotEmpty(Live<SoulFollowingTarget>());
			// Score beyond distance run must be at least 150, so the kill added points on top of
			// distance.
			Assert.True(CV.fscore - CV.displacement >= 150f);
			g.Play(1.5f);
			Assert.True(Player.curBlood > 0f);
		}
	}

	[Fact]
	public void Hazards_ScarecrowsPopUpNearShurikensWarnThenFlyAndAHitKills()
	{
		using (Game g = new Game(5))
		{
			g.StartRun();
			Func<EnemyScarecrow, bool> shown = e => e.animEnemy.color.a > 0f;
			// The false argument turns slashing off, so scarecrows stay alive until one becomes
			// visible. Then each visible one must be between -0.5 and 3.1 units from the player in
			// x.
			Assert.True(g.Play(30f, () => Live<EnemyScarecrow>().Any(shown), false));
			Assert.All(Live<EnemyScarecrow>().Where(shown), e => Assert.InRange(e.transform.position.x - Player.trans.position.x, -0.5f, 3.1f));

			Assert.True(g.Play(60f, () => Live<Shuriken>().Any(), true));
			Shuriken shuriken = Live<Shuriken>().First();
			Assert.Equal("Shuriken_Warning1", ClipName(shuriken.GetComponent<tk2dAnimatedSprite>()));
			// The warning shuriken sits 0.1 inside the right edge of the view, measured from the
			// camera. It is compared to two decimal places.
			Assert.Equal(ConstVariable.halfWidth - 0.1f, shuriken.transform.position.x - Camera.main.transform.position.x, 2);
			Assert.True(g.Play(4f, () => ClipName(shuriken.GetComponent<tk2dAnimatedSprite>()) == "Shuriken_Rotate"));
			float x = shuriken.transform.position.x;
			g.Play(0.2f);
			Assert.True(shuriken.transform.position.x < x);
			// Forces a hit from the player's attack area instead of waiting for a slash to land.
			// The next second must then despawn it.
			shuriken.SetHit(Player.animAttackArea.transform);
			g.Play(1f);
			Assert.False(shuriken.gameObject.active);

			// With slashing off, the run goes on until the player dies. The state stays Play on
			// that frame, and it must reach PlayEnd within 3 s with the player below y -1.
			Assert.True(g.Play(60f, () => Player.playerState == RunnerPlayer.PlayerState.Die, false));
			Assert.Equal(SystemState.Play, CV.systemState);
			g.Until(() => CV.systemState == SystemState.PlayEnd, 3f);
			Assert.True(Player.trans.position.y < -1f);
		}
	}

	[Fact]
	public void Combo_BloodyModeStartsACountThatEachKillRaises()
	{
		using (Game g = new Game(3))
		{
			g.StartRun();
			Assert.True(g.Play(40f, () => Player.isBloodyMode));
			Assert.True(Player.isComboOn);
			Assert.Equal(1, CV.comboNum);
			Assert.True(GameObject.Find("ComboLabel").active);
			Assert.True(g.Play(10f, () => CV.comboNum >= 2));
			// NumbersSprite[0] holds the lowest digit, so a combo of 2 shows in slot 0.
			Assert.Equal("NumberYellow_2", SpriteName(ComboDisplay.CD.NumbersSprite[0]));
			// The combo digits must be the same size as the score digits, compared through the
			// bounds of the sprite definitions.
			Assert.Equal(GameObject.Find("Score").GetComponent<ScoreDisplayAlignRight>().NumbersSprite[0].GetBounds().size, ComboDisplay.CD.NumbersSprite[0].GetBounds().size);
			Assert.Equal(CV.comboNum, CV.maxCombo);
		}
	}

	[Fact]
	public void BloodyMode_SoulsFillTheGaugeThenTenFasterDoubledSeconds()
	{
		using (Game g = new Game(3))
		{
			g.StartRun();
			Assert.True(g.Play(40f, () => Player.stateIndexBloodyMode == 1));
			Assert.Equal(Player.maxBlood, Player.curBlood);
			float speed = CV.RunningSpeed;
			Assert.True(g.Play(1f, () => Player.isBloodyMode));
			// Entering bloody mode must raise the speed by a factor of about 1.1, between 1.09 and
			// 1.12 of the speed just before.
			Assert.InRange(CV.RunningSpeed / speed, 1.09f, 1.12f);
			Assert.Equal(0f, Player.curBlood);
			Assert.Equal("BloodgaugeBack1", SpriteName(Player.spriteGaugeBack));
			Assert.True(GameObject.Find("BloodyTimerBar").active);
			Assert.True(ScoreCounter.SC.NumbersSprite[0].gameObject.active);
			g.Play(0.5f);
			Assert.NotEmpty(Live<AfterImage>());
			// After 0.5 s the timer bar's x scale has dropped from full to between 0.8 and 0.99.
			Assert.InRange(GameObject.Find("BloodyTimerBar").transform.localScale.x, 0.8f, 0.99f);
			Assert.Same(Player.BmSpriteAnimation, Player.animPlayer.anim);

			Assert.True(g.Play(12f, () => !Player.isBloodyMode));
			Assert.False(GameObject.Find("BloodyTimerBar").active);
			Assert.Equal("BloodgaugeBack", SpriteName(Player.spriteGaugeBack));
			// Shows the score counter and then fades it, so the next check can see the counter's
			// digits hidden after 1.2 s.
			ScoreCounter.SC.SetScore((int)CV.fscore);
			ScoreCounter.SC.SetFadeOut();
			g.Play(1.2f);
			Assert.Equal(SystemState.Play, CV.systemState);
			Assert.False(ScoreCounter.SC.NumbersSprite[0].gameObject.active);
		}
	}

	[Fact]
	public void GameOver_CountsUpTheScoreAndComboShowsTheRecordsAndReportsThem()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			g.Until(() => CV.systemState == SystemState.PlayEnd, 10f);
			int score = (int)CV.fscore;
			Assert.True(CV.isGameoverCounting);
			Assert.Equal(Vector3.zero, CV.scriptGameOver.transform.localPosition);
			g.Host.Wait(3f);
			Assert.False(CV.isGameoverCounting);
			// Keeps only visible digits, with alpha above 0, and reverses them so the highest
			// digit comes first. It drops the 15-character prefix of each name, as in
			// GameoverNumber_0, which leaves the digit characters to compare with the score.
			string shown = string.Concat(CV.scriptGameOver.scriptYourScore.NumbersSprite.Where(s => s.color.a > 0f).Reverse().Select(s => SpriteName(s).Substring(15)));
			Assert.Equal(score.ToString(), shown);
			Assert.Equal("GameoverNumber_0", SpriteName(CV.scriptGameOver.scriptYourCombo.NumbersSprite[0]));
			Assert.Equal(score, CV.highScore);
			// PlayerPrefs.SetInt rewrites the whole key=value file on each change, so the new high
			// score is already on disk before Dispose.
			Assert.Contains("HighScore=" + score, File.ReadAllText(g.Prefs));
			Assert.Contains("reportScore(" + score + ", 0)", g.Printed);
		}
	}

	[Fact]
	public void AfterGameOver_ATapRetriesAndTheIconsGoHomeShareAndShowTheBoard()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			g.Until(() => CV.systemState == SystemState.PlayEnd, 10f);
			g.Host.Wait(3f);
			g.Host.Press("twitter");
			Assert.Equal(SystemState.PlayEnd, CV.systemState);
			g.Host.Press("facebook");
			Assert.Contains("FacebookAndroid.login", g.Printed);
			Assert.DoesNotContain("showDialog", g.Printed);
			g.Host.Press("facebook");
			Assert.Contains("I just got up to " + (int)CV.fscore + " points and 0 hits", g.Printed);
			g.Host.Press("leaderboard");
			Assert.Contains("showLeaderboard()", g.Printed);
			Assert.Equal(SystemState.PlayEnd, CV.systemState);

			// After the game-over wait, a left tap restarts straight into Play. The score is reset
			// and the game-over panel is parked at x -10000.
			g.TapLeft();
			Assert.Equal(SystemState.Play, CV.systemState);
			Assert.Equal(0f, CV.fscore, 1);
			Assert.Equal(-10000f, CV.scriptGameOver.transform.localPosition.x);
			Assert.Equal(3, Live<Pot>().Length);
			Assert.Empty(Live<EnemyScarecrow>());
			g.Until(() => CV.systemState == SystemState.PlayEnd, 15f);
			g.Host.Wait(3f);
			g.Host.Press("home");
			Assert.Equal(SystemState.MainMenu, CV.systemState);
			Assert.True(GameObject.Find("PlayButton").active);
			Assert.False(CV.scriptGameOver.gameObject.active);
		}
	}

	[Fact]
	public void Pause_FreezesAndMutesATapResumesEscapeGoesHome()
	{
		using (Game g = new Game())
		{
			g.StartRun();
			g.Host.Press("pause");
			Assert.Equal(SystemState.Pause, CV.systemState);
			Assert.Equal(0f, AudioListener.volume);
			Assert.True(GameObject.Find("PauseScreen").active);
			float t = UnityEngine.Time.time, x = CV.seq1Script.trans.position.x;
			g.Host.Wait(1f);
			// Engine.Step adds FrameTime·timeScale to Time.time each frame, so an unchanged time
			// after a second of frames shows the pause set timeScale to 0.
			Assert.Equal(t, UnityEngine.Time.time);
			Assert.Equal(x, CV.seq1Script.trans.position.x);
			g.TapLeft();
			Assert.Equal(SystemState.Play, CV.systemState);
			Assert.Equal(1f, AudioListener.volume);
			Assert.Equal(RunnerPlayer.PlayerState.Run, Player.playerState);
			// One frame after resuming, the roof must have moved left, which proves movement
			// restarted.
			g.Frame();
			Assert.True(CV.seq1Script.trans.position.x < x);

			g.Host.Escape();
			Assert.Equal(SystemState.Pause, CV.systemState);
			// A first escape pauses and a second, while paused, goes home. After it the time scale
			// must be back at 1.
			g.Host.Escape();
			Assert.Equal(SystemState.MainMenu, CV.systemState);
			Assert.Equal(1f, UnityEngine.Time.timeScale);
			Assert.False(GameObject.Find("PauseScreen").active);
		}
	}

	[Fact]
	public void MainMenu_RollPaperSlidesTheIconsWhichOpenCreditPagesAndToggleMusic()
	{
		using (Game g = new Game())
		{
			g.ToMainMenu();
			g.Host.Click("Rollpaper");
			g.Host.Wait(0.5f);
			// Half a second after the roll paper opens, the five icons sit 0.3 apart from 0.406,
			// each rounded to three decimals.
			Assert.Equal(new[] { 0.406f, 0.706f, 1.006f, 1.306f, 1.606f }, StartProducing.SP.scriptRollpaper.transMenuIcons.Select(t => (float)Math.Round(t.localPosition.x, 3)));
			g.Host.Click("IconFacebook");
			g.Host.Click("IconTwitter");
			Assert.Contains("OpenURL http://www.facebook.com/samplestudiopage", g.Printed);
			Assert.Contains("OpenURL http://www.twitter.com/samplestudioninja", g.Printed);
			// Two presses of the music icon mute the music and then restore it to volume 1.
			g.Host.Click("IconMusic");
			Assert.Equal(0f, SoundManager.SM.BGM.volume);
			g.Host.Click("IconMusic");
			Assert.Equal(1f, SoundManager.SM.BGM.volume);
			g.Host.Click("IconSound");

			g.Host.Click("IconCredit");
			g.Host.Wait(1f);
			Assert.Equal(0f, CV.scriptCredit.transform.localPosition.x);
			g.Host.Click("CreditPopup");
			g.Host.Wait(1f);
			Assert.Equal(-10000f, CV.scriptCredit.transform.localPosition.x);

			g.Host.Click("Rollpaper");
			g.Host.Wait(0.5f);
			Assert.All(StartProducing.SP.scriptRollpaper.transMenuIcons, t => Assert.Equal(-10000f, t.localPosition.x));
			Assert.False(StartProducing.SP.scriptRollpaper.isButtonOn);
		}
	}

	[Fact]
	public void Quit_EscapeOpensThePopupNoClosesItYesQuits()
	{
		using (Game g = new Game())
		{
			g.ToMainMenu();
			g.Host.Escape();
			g.Host.Wait(1f);
			// One escape and a second of frames bring the quit popup to stateIndex 3. A second
			// escape hides it at x -10000.
			Assert.Equal(3, CV.scriptQuit.stateIndex);
			g.Host.Escape();
			g.Host.Wait(1f);
			Assert.Equal(-10000f, CV.scriptQuit.transform.localPosition.x);
			g.Host.Escape();
			g.Host.Wait(1f);
			g.Host.Click("QuitNo");
			g.Host.Wait(1f);
			Assert.Equal(-10000f, CV.scriptQuit.transform.localPosition.x);
			// No closes the popup without quitting; only Yes sets Engine.HasQuit.
			Assert.False(Engine.HasQuit);
			g.Host.Escape();
			g.Host.Wait(1f);
			g.Host.Click("QuitYes");
			g.Host.Wait(1f);
			Assert.True(Engine.HasQuit);
		}
	}

	[Fact]
	public void Rate_TheThirdLaunchWithAHighScoreAsksYesOpensTheStoreAndNeverAgain()
	{
		string prefs = Path.GetTempFileName();
		// Pre-seeds the prefs file. PlayerPrefs.Open splits each line at its last "=", so these
		// lines load as two ints before the game reads them.
		File.WriteAllLines(prefs, new[] { "HighScore=50000", "PlayNum=2" });
		// A prefs path passed in means Game does not delete the file on Dispose. The test removes
		// it itself at the end.
		using (Game g = new Game(1, prefs))
		{
			g.ToMainMenu();
			g.Host.Wait(1f);
			Assert.Equal(0f, CV.scriptRating.transform.localPosition.x);
			g.Host.Click("RatingYes");
			g.Host.Wait(1f);
			Assert.Contains("OpenURL market://details?id=com.samplestudio.BlindNinja", g.Printed);
			Assert.Equal(-10000f, CV.scriptRating.transform.localPosition.x);
		}
		// Read after the first game's Dispose; the stored play count must be -1 at that point. A
		// second launch with the same file must then not raise the rating popup.
		Assert.Contains("PlayNum=-1", File.ReadAllText(prefs));
		using (Game g = new Game(1, prefs))
		{
			g.ToMainMenu();
			Assert.Equal(-10000f, CV.scriptRating.transform.localPosition.x);
		}
		File.Delete(prefs);
	}

	[Fact]
	public void Scenery_LayersCloudsTreesBudsFrontsPetalsAndSnowMoveWithTheRun()
	{
		using (Game g = new Game(3))
		{
			g.StartRun();
			float far = GameObject.Find("Far0").transform.position.x;
			bool trees = false, buds = false;
			// The single & evaluates every term each frame, so the sticky trees and buds flags
			// keep updating. The condition needs both to have been seen, and a front object live
			// on the same frame.
			Assert.True(g.Play(20f, () => (trees |= Live<BgTree>().Any()) & (buds |= Live<BgAnimatedObject>().Any()) & Live<BGObjectFront>().Any()));
			Assert.True(GameObject.Find("Far0").transform.position.x != far);
			Assert.NotEmpty(Live<BgCloud>());
			Assert.NotEmpty(Live<Petal>());
			Assert.NotEmpty(Live<Snow>());
			Assert.NotEmpty(Live<Snow2>());
			Assert.True(g.Play(10f, () => Live<BgTree>().Any()));
			BGObjectFront front = Live<BGObjectFront>().First();
			BgTree tree = Live<BgTree>().First();
			float frontX = front.transform.position.x, treeX = tree.transform.position.x;
			g.Frame();
			// A front object moves a fixed 6 units per second, or 0.1 per frame, whatever the run
			// speed. A tree moves at the running speed over one 1/60 s frame.
			Assert.Equal(-6f / 60f, front.transform.position.x - frontX, 3);
			Assert.Equal(-CV.RunningSpeed / 60f, tree.transform.position.x - treeX, 3);
			List<float> spawns = new List<float>();
			BgTree[] seen = Live<BgTree>();
			g.Play(17f, () => { BgTree[] live = Live<BgTree>(); spawns.AddRange(live.Except(seen).Select(t => Time.time)); seen = live; return false; });
			// Zip pairs each spawn time with the next. At least one gap between tree spawns must
			// exceed 5.1 s.
			Assert.Contains(spawns.Zip(spawns.Skip(1), (a, b) => b - a), gap => gap > 5.1f);
		}
	}

	[Fact]
	public void Hud_ShowsScoreDigitsGaugeAndTheScreenEffects()
	{
		using (Game g = new Game(3))
		{
			g.StartRun();
			Assert.True(g.Play(40f, () => Player.curBlood > 30f && EffectBorder.EB.sprites[0].color.a > 0f));
			// The gauge bar's x scale is the blood fraction, for example 45 of 90 gives 0.5. It is
			// compared to two decimals.
			Assert.Equal(Player.curBlood / Player.maxBlood, GameObject.Find("GaugeBar").transform.localScale.x, 2);
			g.Frame();
			g.Frame();
			g.Frame();
			int score = (int)CV.fscore;
			string shown = string.Concat(GameObject.Find("Score").GetComponent<ScoreDisplayAlignRight>().NumbersSprite.Where(s => s.color.a > 0f).Reverse().Select(s => SpriteName(s).Substring(7)));
			// Three more frames run before reading the digits. The score shown may trail the
			// internal score by up to 5, but may not exceed it.
			Assert.InRange(int.Parse(shown), score - 5, score);

			Assert.True(g.Play(40f, () => Player.isBloodyMode));
			Assert.True(g.Play(1f, () => GameObject.Find("WhiteSprite").active));
			Vector3 gauge = GameObject.Find("GaugeShake").transform.localPosition;
			// Spawns a copy of the scene's shuriken through the pool. SpawnPool reuses an inactive
			// instance of the same prefab, or else clones it. The copy is placed 0.1 above the
			// player, so the next two frames' trigger pass hits the player.
			Shuriken s = PoolManager.Pools["Pool"].Spawn(GameObject.Find("Shuriken").transform, Vector3.zero, Quaternion.identity).GetComponent<Shuriken>();
			s.transform.position = Player.trans.position + Vector3.up * 0.1f;
			g.Frame();
			g.Frame();
			Assert.True(GameObject.Find("DamagedSprite").active);
			g.Host.Wait(0.1f);
			Assert.NotEqual(gauge, GameObject.Find("GaugeShake").transform.localPosition);
		}
	}
}

// The engine's part: the loading scene and the main scene "Main2", built from the game's scripts as its code wires them.
// Sprite collections, clips and sounds are blank placeholders that carry the names the code uses.
using System;
using UnityEngine;

/// <summary>
/// Builds both scenes from code. BuildLoading runs first and starts a new sprite collection.
/// BuildMain, which Host registers under "Main2", fills that collection while it creates and wires
/// the managers, player, roofs, camera, HUD, menus, popups and scenery.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Every sprite and animated sprite made here points at this one collection. Def appends to it
	/// and returns the definition's index in spriteDefinitions, so ids restart whenever
	/// BuildLoading replaces the collection.
	/// </summary>
	static tk2dSpriteCollectionData sprites;
	/// <summary>
	/// Layer numbers looked up by name at the start of BuildMain. The player setup and BuildPrefabs
	/// read them, so the lookups must come first.
	/// </summary>
	static int land, enemy, enemyAttack, playerAttack;

	// prefabs (inactive objects that the pools clone)
	static Transform landTile, effectJump, effectJump2, effectLand, effectRun, effectRunLarge, afterImage, effectSurprise, effectHitOutShuriken;
	/// <summary>
	/// BuildPrefabs fills these fields in dependency order: soundBreakPot and burningSoul come
	/// before the pot that takes them, and effectSurprise, soundSlashEnemy and diePieces come
	/// before the scarecrows. A field read before its assignment would be wired as null.
	/// </summary>
	static Transform effectBlade, effectBlack, effectHit, effectPlusScore, burningSoul, soundStep0, soundStep1, soundSlashEnemy, soundBreakPot;
	/// <summary>
	/// The pot, scarecrow and shuriken prefabs go to ObjectSpawner and ShurikenSpawner. The cloud,
	/// front, tree, bud, petal and snow prefabs go to BuildScenery's managers and spawners.
	/// </summary>
	static Transform pot, scarecrowBlue, scarecrowRed, shuriken, cloud, front, tree0, tree1, bud0, bud1, petal, snow, snow2;
	/// <summary>
	/// Six piece prefabs, each carrying a component whose type has the piece's own name. Both
	/// scarecrow prefabs share this one array.
	/// </summary>
	static Transform[] diePieces;

	/// <summary>
	/// Must run before BuildMain, because it creates the collection that Def writes to. Without it,
	/// BuildMain would meet a null collection, or the one left from an earlier build, since the
	/// field is static.
	/// </summary>
	public static void BuildLoading()
	{
		sprites = new tk2dSpriteCollectionData();
		GameObject loading = new GameObject("Loading");
		loading.tag = "LoadingScene";
		// The logo sprite "Logo" matches none of Def's size rules, so it gets the default 0.2 by
		// 0.2 definition.
		Add<LoadingScene>(loading).spriteLogo = Sprite(Obj("Logo", loading.transform, 0f, 0f), "Logo");
	}

	public static void BuildMain()
	{
		land = LayerMask.NameToLayer("Land");
		enemy = LayerMask.NameToLayer("Enemy");
		enemyAttack = LayerMask.NameToLayer("EnemyAttack");
		playerAttack = LayerMask.NameToLayer("PlayerAttack");
		// Defines ten names per prefix, for example "Number_0" to "Number_9" and "Cloud0" to
		// "Cloud9", which is 60 definitions. Afterwards, any of these prefixes (including those
		// set as SpriteNamePrefix below) followed by one digit names an existing definition.
		foreach (string prefix in new[] { "Number_", "NumberYellow_", "GameoverNumber_", "LandMiddle_", "Cloud", "BgFront" })
			for (int i = 0; i < 10; i++)
				Def(prefix + i);
		// Nothing else here passes LandLeft_0, LandRight_0 or BloodgaugeBack1 to Sprite, so this
		// is where they get ids. BloodgaugeBack is used again in BuildHud, and that call returns
		// the same id.
		foreach (string spriteName in new[] { "LandLeft_0", "LandRight_0", "BloodgaugeBack", "BloodgaugeBack1" })
			Def(spriteName);
		// Prefabs must exist before anything that stores them: the spawners, the player and the
		// buildings copy these fields when they are assigned below.
		BuildPrefabs();

		// managers: InputManager first, so that its Update runs before the player's
		Add<InputManager>(Obj("InputManager", null, 0f, 0f));
		// Its player, building, HUD and popup fields are filled further down in this method and in
		// its helpers.
		ConstVariable cv = Add<ConstVariable>(Obj("ConstVariable", null, 0f, 0f));
		// Built before BuildMenu, because the music and sound icons send their messages to this
		// manager's GameObject.
		SoundManager sm = BuildSound();
		ObjectSpawner os = Add<ObjectSpawner>(Obj("ObjectSpawner", null, 0f, 0f));
		os.Prefab_Pot = pot;
		os.Prefab_EnemyScarecrowBlue = scarecrowBlue;
		os.Prefab_EnemyScarecrowRed = scarecrowRed;
		os.Prefab_EffectBlade = effectBlade;
		os.Prefab_EffectHit = effectHit;
		os.Prefab_EffectPlusScore = effectPlusScore;
		Add<ShurikenSpawner>(Obj("ShurikenSpawner", null, 1.4f, 0f)).Prefab_Shuriken = shuriken;
		Add<SetTargetFrameRate>(Obj("FrameRate", null, 0f, 0f)).IsSetTargetFrameRate = true;
		Add<TempResolutionSetting>(Obj("TempResolution", null, 0f, 0f));

		// the player, its ground and wall rays, and its slash
		GameObject player = Obj("Player", null, 0f, 0.2f);
		// The body starts on the first frame of its first clip, "Ninja_Idle_0".
		tk2dAnimatedSprite body = Anim(player, PlayerClips("Ninja"));
		// A non-trigger box 0.1 wide and 0.2 tall, centred 0.1 up, so it spans y 0 to 0.2 above
		// the player's origin.
		Box(player, 0f, 0.1f, 0.1f, 0.2f, false);
		RunnerPlayer rp = Add<RunnerPlayer>(player);
		rp.animPlayer = body;
		// NormalSpriteAnimation is the body's own library. BmSpriteAnimation is a second library
		// that PlayerClips builds from the same clip names under "NinjaBloody", so every clip name
		// exists in both.
		rp.NormalSpriteAnimation = body.anim;
		rp.BmSpriteAnimation = PlayerClips("NinjaBloody");
		// Both ground ray origins sit at local y 0.2, the top of the body box, 0.04 either side of
		// centre. The wall ray is at (-0.06, 0.05).
		rp.RayToGround1 = Obj("RayToGround1", player.transform, 0.04f, 0.2f).transform;
		rp.RayToGround2 = Obj("RayToGround2", player.transform, -0.04f, 0.2f).transform;
		rp.RayToWall = Obj("RayToWall", player.transform, -0.06f, 0.05f).transform;
		rp.Prefab_EffectJump = effectJump;
		rp.Prefab_EffectJump2 = effectJump2;
		rp.Prefab_EffectLand = effectLand;
		rp.Prefab_EffectRun = effectRun;
		rp.Prefab_EffectRunLarge = effectRunLarge;
		rp.Prefab_AfterImage = afterImage;
		rp.Prefab_SoundStep0 = soundStep0;
		rp.Prefab_SoundStep1 = soundStep1;
		GameObject area = Obj("AttackArea", player.transform, 0.1f, 0.1f);
		// The slash area is on the PlayerAttack layer, while the hit boxes made by HitBox are on
		// the Enemy layer. Its trigger sphere has radius 0.3 around local (0.1, 0.1).
		area.layer = playerAttack;
		rp.animAttackArea = Anim(area, Clips("Slash", "Slash"));
		SphereCollider reach = Add<SphereCollider>(area);
		reach.radius = 0.3f;
		reach.isTrigger = true;
		// The same AttackTriggerSphere is stored in rp.scriptAttackTrigger and kept as slash for
		// the wiring below and in BuildHud.
		AttackTriggerSphere slash = rp.scriptAttackTrigger = Add<AttackTriggerSphere>(area);
		slash.Prefab_EffectBlade = effectBlade;
		slash.Prefab_EffectBlack = effectBlack;
		slash.Prefab_EffectPlusScore = effectPlusScore;
		// Full red and full alpha, with green and blue at 0.2.
		slash.bloodyColor = new Color(1f, 0.2f, 0.2f, 1f);

		// the two roofs, each other's other
		Building seq1 = BuildBuilding("Building1", rp), seq2 = BuildBuilding("Building2", rp);
		// Each building holds the other, so both are created before either link is set.
		seq1.otherBuildingScript = seq2;
		seq2.otherBuildingScript = seq1;
		// These are the "Sprites" children that BuildBuilding puts under each roof at local z
		// 0.01.
		slash.transLandSpriteRoots = new Transform[] { seq1.transSpritesRoot, seq2.transSpritesRoot };
		cv.playerScript = rp;
		cv.seq1Script = seq1;
		cv.seq2Script = seq2;

		// the main camera, with the HUD and the menus under it
		GameObject cam = Obj("Main Camera", null, 0f, 0.65f, -10f);
		// The tag lets Camera.main find this camera. Host.ScreenPoint depends on it, so without
		// the tag every click or press by name fails with "no object ... on screen".
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		FenceCamera fence = Add<FenceCamera>(cam);
		fence.Player = player.transform;
		fence.playerScript = rp;
		// One CameraQuake on the camera, shared by both buildings.
		CameraQuake quake = seq1.cameraquakeScript = seq2.cameraquakeScript = Add<CameraQuake>(cam);
		// A child of the camera at local z 5, so the HUD and menus move with the camera.
		Transform ui = Obj("UI", cam.transform, 0f, 0f, 5f).transform;
		// Order matters here. BuildHud sets cv.scoreDisplay, which BuildScenery uses as the front
		// manager's parent; calling BuildScenery first would give that manager a null parent and
		// leave it at the scene root.
		BuildHud(ui, cv, rp, slash);
		BuildMenu(ui, cv, sm);
		BuildPopups(ui, cv);
		BuildScenery(cv);
	}

	static void BuildHud(Transform ui, ConstVariable cv, RunnerPlayer rp, AttackTriggerSphere slash)
	{
		// The ScoreDisplay, Combo, Gauge, BloodyTimer, PauseButton and PauseScreen roots all start
		// at x -10000, far outside the camera's view.
		cv.scoreDisplay = Obj("ScoreDisplay", ui, -10000f, 0f).transform;
		// Right-anchored with OffsetX -30 at y 0.88. Its seven digits then run leftwards from the
		// anchor.
		GameObject score = Anchor("Score", cv.scoreDisplay, UIResolutionSetting.AnchorH.Right, -30f, 0.88f);
		Add<ScoreDisplayAlignRight>(score).NumbersSprite = Digits(score.transform, 7, "Number_0");
		GameObject flash = Obj("ScoreFlash", cv.scoreDisplay, 0f, 0.5f);
		ScoreCounter counter = Add<ScoreCounter>(flash);
		counter.NumbersSprite = Digits(flash.transform, 7, "NumberYellow_0");
		counter.animCombo = Anim(Obj("ScoreFlashLabel", flash.transform, 0.3f, 0f), Clips("ScoreLabel", "ScoreLabel"));

		cv.combo = Obj("Combo", ui, -10000f, 0f).transform;
		GameObject combo = Anchor("ComboDisplay", cv.combo, UIResolutionSetting.AnchorH.Right, -120f, 0.55f);
		ComboDisplay comboDisplay = Add<ComboDisplay>(combo);
		comboDisplay.NumbersSprite = Digits(combo.transform, 4, "NumberYellow_0");
		comboDisplay.animCombo = Anim(Obj("ComboLabel", combo.transform, 0.25f, 0f), Clips("ComboLabel", "ComboLabel"));

		cv.gauge = Obj("Gauge", ui, -10000f, 0f).transform;
		// GaugeShake sits between the anchor and both gauge sprites, so shaking it moves the back
		// and the bar together.
		GameObject shake = Obj("GaugeShake", Anchor("GaugeAnchor", cv.gauge, UIResolutionSetting.AnchorH.Left, 30f, 0.88f).transform, 0f, 0f);
		rp.scriptSR_Gauge = Add<ShakeRandom>(shake);
		rp.spriteGaugeBack = Sprite(Obj("GaugeBack", shake.transform, 0f, 0f), "BloodgaugeBack");
		// The bar sits 0.01 nearer in z than the back sprite, so the two never share a depth.
		GameObject bar = Obj("GaugeBar", shake.transform, 0f, 0f, -0.01f);
		Sprite(bar, "BloodgaugeBar");
		Add<Gauge>(bar).playerScript = rp;

		cv.bloodyTimer = Obj("BloodyTimer", ui, -10000f, 0f).transform;
		GameObject timer = Anchor("BloodyTimerAnchor", cv.bloodyTimer, UIResolutionSetting.AnchorH.Left, 30f, 0.78f);
		Add<TimerBloodyModeDisplay>(timer).spriteBar = Sprite(Obj("BloodyTimerBar", timer.transform, 0f, 0f), "BloodyTimerBar");

		cv.pauseButton = Obj("PauseButton", ui, -10000f, 0f).transform;
		// Host.Press looks up the object named "PauseIcon" for its "pause" command. Renaming it
		// makes that command fail with an ArgumentException.
		Sprite(Anchor("PauseIcon", cv.pauseButton, UIResolutionSetting.AnchorH.Right, -30f, 0.7f), "PauseButton");
		cv.pauseScreen = Obj("PauseScreen", ui, -10000f, 0f, -0.3f).transform;
		Sprite(cv.pauseScreen.gameObject, "PauseScreen");
		// The pause screen and its back both start inactive. Host.Press refuses any button whose
		// object is inactive.
		cv.pauseScreen.gameObject.active = false;
		GameObject pauseBack = Obj("PauseScreenBack", ui, 0f, 0f, -0.25f);
		Sprite(pauseBack, "PauseScreenBack");
		cv.pauseScreenBack = pauseBack.transform;
		pauseBack.active = false;

		GameObject hints = Obj("Hints", ui, 0f, 0f);
		// The same FadeOutButton is stored in cv.scriptFadeOutButton. Both of its hint sprites
		// start inactive.
		FadeOutButton fade = cv.scriptFadeOutButton = Add<FadeOutButton>(hints);
		fade.spriteJumpButton = Sprite(Obj("JumpHint", hints.transform, -0.9f, -0.6f), "JumpButton");
		fade.spriteAttackButton = Sprite(Obj("AttackHint", hints.transform, 0.9f, -0.6f), "AttackButton");
		fade.spriteJumpButton.gameObject.active = false;
		fade.spriteAttackButton.gameObject.active = false;

		GameObject damaged = Obj("DamagedScreen", ui, 0f, 0f, -0.2f);
		// The sprite is stored in DamagedScreen.sprite and kept for deactivation on the next line.
		tk2dSprite damagedSprite = Add<DamagedScreen>(damaged).sprite = Sprite(Obj("DamagedSprite", damaged.transform, 0f, 0f), "DamagedScreen");
		damagedSprite.gameObject.active = false;
		GameObject white = Obj("WhiteScreen", ui, 0f, 0f, -0.2f);
		Add<WhiteScreenEffect>(white).sprite = Sprite(Obj("WhiteSprite", white.transform, 0f, 0f), "WhiteScreen");
		GameObject border = Obj("Border", ui, 0f, 0f, -0.2f);
		// Also stored in slash.scriptEffectBorder. The borders sit 0.95 above and below and 1.45
		// left and right of the border root.
		EffectBorder effectBorder = slash.scriptEffectBorder = Add<EffectBorder>(border);
		effectBorder.sprites = new tk2dSprite[] {
			Sprite(Obj("BorderTop", border.transform, 0f, 0.95f), "BorderH"), Sprite(Obj("BorderBottom", border.transform, 0f, -0.95f), "BorderH"),
			Sprite(Obj("BorderLeft", border.transform, -1.45f, 0f), "BorderV"), Sprite(Obj("BorderRight", border.transform, 1.45f, 0f), "BorderV") };
		// All four border sprites start fully transparent.
		foreach (tk2dSprite s in effectBorder.sprites)
			s.color = Color.clear;
	}

	static void BuildMenu(Transform ui, ConstVariable cv, SoundManager sm)
	{
		Transform main = Obj("MainMenu", ui, 0f, 0f).transform;
		cv.title = Obj("Title", main, 0f, 0f).transform;
		Transform titleAnchor = Obj("TitleAnchor", cv.title, 0f, 0.4f).transform;
		// The play button's 0.5 by 0.2 box sits under PlayAnchor at y -0.35 in the main menu.
		GameObject play = Obj("PlayButton", Obj("PlayAnchor", main, 0f, -0.35f).transform, 0f, 0f);
		Box(play, 0f, 0f, 0.5f, 0.2f, false);
		StartProducing producing = Add<StartProducing>(play);
		producing.animPlayButton = Anim(play, Clips("PlayButton", "PlayButton", "PlayButton_Play!"));
		// The title starts on "Title_Title_Idle_0". "Play!" becomes clip "Play" and plays once,
		// while Idle and Empty without "!" loop.
		producing.animTitle = Anim(Obj("TitleAnim", titleAnchor, 0f, 0f), Clips("Title", "Title_Idle", "Title_Play!", "Title_Empty"));
		producing.spriteTitle = Sprite(Obj("TitleSprite", titleAnchor, 0f, 0f, 0.01f), "Title");
		producing.transMainAnchor = main;

		cv.menubar = Obj("Menubar", ui, 0f, 0f).transform;
		GameObject roll = Obj("Rollpaper", Anchor("MenuAnchor", cv.menubar, UIResolutionSetting.AnchorH.Left, 50f, -0.8f).transform, 0f, 0f);
		Box(roll, 0f, 0f, 0.25f, 0.25f, false);
		MenuRollpaper rollpaper = producing.scriptRollpaper = Add<MenuRollpaper>(roll);
		// rollpaper.animRollpapaer and producing.animRollpaper get the same animated sprite.
		// Rollpaper_Idle loops; Open and Close play once.
		rollpaper.animRollpapaer = producing.animRollpaper = Anim(roll, Clips("Rollpaper", "Rollpaper_Idle", "Open!", "Close!"));
		// Five icons, all starting at x -10000 under the roll: three send to ConstVariable and two
		// to SoundManager.
		rollpaper.transMenuIcons = new Transform[] {
			Button("IconCredit", roll.transform, -10000f, 0f, cv.gameObject, "CreditButtonUp"),
			Button("IconFacebook", roll.transform, -10000f, 0f, cv.gameObject, "OpenFacebook"),
			Button("IconTwitter", roll.transform, -10000f, 0f, cv.gameObject, "OpenTwitter"),
			Button("IconMusic", roll.transform, -10000f, 0f, sm.gameObject, "SetMusicOnOff"),
			Button("IconSound", roll.transform, -10000f, 0f, sm.gameObject, "SetSoundOnOff") };
	}

	static void BuildPopups(Transform ui, ConstVariable cv)
	{
		Transform popups = Obj("Popups", ui, 0f, 0f, -0.5f).transform;
		// The popup starts at x -10000. Its scores use ScoreGameOver digits, and its records use
		// ScoreDisplayOnce digits.
		GameObject over = Obj("GameOverPopup", popups, -10000f, 0f);
		PopUpGameOver gameOver = cv.scriptGameOver = Add<PopUpGameOver>(over);
		cv.goPopup = over.transform;
		gameOver.anim = Anim(over, Clips("GameOver", "Closed", "Open!"));
		gameOver.scriptYourScore = Counter("YourScore", over.transform);
		gameOver.scriptYourCombo = Counter("YourCombo", over.transform);
		gameOver.scriptHighScore = Record("HighScore", over.transform);
		gameOver.scriptHighCombo = Record("HighCombo", over.transform);
		// Host.Press looks up these four object names (Home, Facebook, Twitter, Leaderboard) with
		// GameObject.Find, and also needs each one active and on screen.
		gameOver.transIcons = new Transform[] {
			Sprite(Obj("Home", over.transform, -10000f, 0.3f), "IconHome").transform, Sprite(Obj("Facebook", over.transform, -10000f, 0.1f), "IconFacebook").transform,
			Sprite(Obj("Twitter", over.transform, -10000f, -0.1f), "IconTwitter").transform, Sprite(Obj("Leaderboard", over.transform, -10000f, -0.3f), "IconLeaderboard").transform };

		// Popup overwrites these on every call, so each value is copied into its popup script
		// before the next call.
		tk2dAnimatedSprite anim;
		tk2dSprite text;
		GameObject rating = Popup("Rating", popups, out anim, out text);
		PopUpRating rate = cv.scriptRating = Add<PopUpRating>(rating);
		rate.anim = anim;
		rate.sprite = text;
		// Both buttons send their messages to the popup object itself.
		rate.transNoButton = Button("RatingNo", rating.transform, -10000f, 0f, rating, "ClosePopUp");
		rate.transYesButton = Button("RatingYes", rating.transform, -10000f, 0f, rating, "ClosePopUpAndRate");

		GameObject quit = Popup("Quit", popups, out anim, out text);
		PopUpQuit quitPopup = cv.scriptQuit = Add<PopUpQuit>(quit);
		quitPopup.anim = anim;
		quitPopup.sprite = text;
		quitPopup.transNoButton = Button("QuitNo", quit.transform, -10000f, 0f, quit, "ClosePopUp");
		quitPopup.transYesButton = Button("QuitYes", quit.transform, -10000f, 0f, quit, "ClosePopUpAndQuit");

		GameObject credit = Popup("Credit", popups, out anim, out text);
		PopUpCredit creditPopup = cv.scriptCredit = Add<PopUpCredit>(credit);
		creditPopup.anim = anim;
		creditPopup.sprite = text;
		// The credit popup has no separate buttons: a 2.8 by 1.8 box and a StartButtonLastWolf on
		// the popup itself send ClosePopUp to itself.
		Box(credit, 0f, 0f, 2.8f, 1.8f, false);
		StartButtonLastWolf close = Add<StartButtonLastWolf>(credit);
		close.targetObject = credit;
		close.messageName_Up = "ClosePopUp";
	}

	/// <summary>A popup, off screen until it opens: its open and close clips and its text.</summary>
	static GameObject Popup(string name, Transform parent, out tk2dAnimatedSprite anim, out tk2dSprite text)
	{
		// For example, Popup("Quit") makes "QuitPopup" at x -10000 with clips Opened (looping),
		// Open and Close (once), plus a child "QuitText" at z -0.005 showing sprite "QuitText".
		GameObject go = Obj(name + "Popup", parent, -10000f, 0f);
		anim = Anim(go, Clips(name, "Opened", "Open!", "Close!"));
		text = Sprite(Obj(name + "Text", go.transform, 0f, 0f, -0.005f), name + "Text");
		return go;
	}

	static void BuildScenery(ConstVariable cv)
	{
		GameObject far = Obj("FarLayer", null, 0f, 0.3f, 5f);
		Add<BGLayerVerticalMove>(far).RelativePosY = 0.5f;
		for (int i = 0; i < 2; i++)
		{
			// Two far tiles placed side by side, at x 0 and 3.5625.
			GameObject tile = Obj("Far" + i, far.transform, i * 3.5625f, 0f);
			Sprite(tile, "BgFar");
			Add<BGLayerFull>(tile).relativeSpeed = 0.1f;
		}
		Sprite(Obj("BgLower", null, 0f, -0.6f, 4f), "BgLower").gameObject.AddComponent<BgLower>();

		BGObjectManager clouds = Add<BGObjectManager>(Obj("CloudManager", null, 2.5f, 1.1f, 4.5f));
		clouds.IsCloud = true;
		// The gap and y arrays have one entry each, the same length as the one-prefab array. The
		// front manager below keeps the same length rule.
		clouds.Prefab_BgObject = new Transform[] { cloud };
		clouds.transBasis = Obj("CloudBasis", null, -2.5f, 1.1f, 4.5f).transform;
		clouds.minGap = new float[] { 0.5f };
		clouds.maxGap = new float[] { 1.5f };
		clouds.minY = new float[] { 0f };
		clouds.maxY = new float[] { 0.3f };

		// the front objects pass close to the camera while a run is played: their manager stands in the HUD that a run brings on screen
		BGObjectManager fronts = Add<BGObjectManager>(Obj("FrontManager", cv.scoreDisplay, 2.5f, -0.6f, -1f));
		fronts.IsBgFront = true;
		fronts.Prefab_BgObject = new Transform[] { front };
		// The basis stays at the scene root even though its manager is under the HUD.
		fronts.transBasis = Obj("FrontBasis", null, 2.5f, 0f, 0f).transform;
		fronts.minGap = new float[] { 1f };
		fronts.maxGap = new float[] { 2.5f };
		fronts.minY = new float[] { 0f };
		fronts.maxY = new float[] { 0.1f };

		BgTreeManager trees = cv.scriptBgTreeManager = Add<BgTreeManager>(Obj("TreeManager", null, 2.5f, -0.3f, 2f));
		trees.Prefab_BgObject = new Transform[] { tree0, tree1 };
		// The tree manager uses its own transform as the basis.
		trees.transBasis = trees.transform;
		Add<BgTreeBudSpawner>(Obj("BudSpawner", null, 2.5f, 0.3f, 1.5f)).Prefab_BgBud = new Transform[] { bud0, bud1 };
		PetalSpawner petals = Add<PetalSpawner>(Obj("PetalSpawner", null, 1.5f, 0f, -0.5f));
		petals.Prefab_Petal = petal;
		// Every petal and snow spawner here uses SpawningNum 1 and spawningTerm 0.5.
		petals.SpawningNum = 1;
		petals.spawningTerm = 0.5f;
		PetalSpawnerTop petalsTop = Add<PetalSpawnerTop>(Obj("PetalSpawnerTop", null, -1.5f, 1.8f, -0.5f));
		petalsTop.Prefab_Petal = petal;
		petalsTop.SpawningNum = 1;
		petalsTop.spawningTerm = 0.5f;
		SnowSpawner snows = Add<SnowSpawner>(Obj("SnowSpawner", null, 0f, 1.9f, 3f));
		snows.Prefab_Snow = snow;
		snows.SpawningNum = 1;
		snows.spawningTerm = 0.5f;
		SnowSpawner2 snows2 = Add<SnowSpawner2>(Obj("SnowSpawner2", null, 0f, 1.9f, 3.5f));
		snows2.Prefab_Snow = snow2;
		snows2.SpawningNum = 1;
		snows2.spawningTerm = 0.5f;
	}

	static SoundManager BuildSound()
	{
		GameObject go = Obj("SoundManager", null, 0f, 0f);
		SoundManager sm = Add<SoundManager>(go);
		// Each call adds a child "<name>Sound" with its own AudioSource and a clip of the same
		// name. For example, source("Jump") gives child "JumpSound" with clip "Jump".
		Func<string, AudioSource> source = name => { AudioSource s = Add<AudioSource>(Obj(name + "Sound", go.transform, 0f, 0f)); s.clip = new AudioClip(name, 0.5f); return s; };
		sm.Slash = source("Slash");
		sm.BGM = source("BGM");
		sm.Jump = source("Jump");
		sm.Surprise = source("Surprise");
		sm.BloodOn = source("BloodOn");
		sm.Attacked = source("Attacked");
		sm.PlayOneShot = source("PlayOneShot");
		sm.ComboOn = source("ComboOn");
		sm.ShurikenBeep = source("ShurikenBeep");
		sm.GameOver = source("GameOver");
		sm.Rollpaper = source("Rollpaper");
		// Passing "PlayButtonSound" gives child "PlayButtonSoundSound" and clip "PlayButtonSound".
		sm.PlayButton = source("PlayButtonSound");
		sm.BloodOn2 = source("BloodOn2");
		sm.MiddleScore = source("MiddleScore");
		sm.SatgatIn = source("SatgatIn");
		// These clip arrays are separate from the sources above; no AudioSource is made for them.
		sm.SlashClips = new AudioClip[] { new AudioClip("Slash0", 0.3f), new AudioClip("Slash1", 0.3f), new AudioClip("Slash2", 0.3f) };
		sm.JumpClips = new AudioClip[] { new AudioClip("Jump0", 0.3f), new AudioClip("Jump1", 0.3f) };
		sm.SurpriseClips = new AudioClip[] { new AudioClip("Surprise0", 0.5f), new AudioClip("Surprise1", 0.5f) };
		sm.clipStartEffect = new AudioClip("StartEffect", 1f);
		sm.clipsBgm = new AudioClip[] { new AudioClip("Bgm0", 600f), new AudioClip("Bgm1", 600f) };
		return sm;
	}

	static Building BuildBuilding(string name, RunnerPlayer rp)
	{
		// The root is on the Land layer. Its BoxCollider gets no centre or size here.
		GameObject go = Obj(name, null, 0f, 0f);
		go.layer = land;
		Add<BoxCollider>(go);
		Building b = Add<Building>(go);
		b.Prefab_Sprite = landTile;
		b.playerScript = rp;
		b.transSpritesRoot = Obj("Sprites", go.transform, 0f, 0f, 0.01f).transform;
		return b;
	}

	static void BuildPrefabs()
	{
		// "LandMiddle_0" starts with "Land", so Def gives the tile a half-unit square.
		landTile = Sprite(Prefab("LandTile"), "LandMiddle_0").transform;
		effectJump = Effect("EffectJump");
		effectJump2 = Effect("EffectJump2");
		effectLand = Effect("EffectLand");
		effectRun = Effect("EffectRun");
		effectRunLarge = Effect("EffectRunLarge");
		effectSurprise = Effect("EffectSurprise");
		effectHitOutShuriken = Effect("EffectHitOutShuriken");
		effectBlade = Effect("EffectBlade");
		effectBlack = Effect("EffectBlack");
		// EffectHit is built by hand rather than through Effect: it gets a still sprite and no
		// clips, with pool "Effect".
		GameObject hit = Prefab("EffectHit");
		Sprite(hit, "EffectHit");
		Add<EffectHitSprite>(hit).PoolName = "Effect";
		effectHit = hit.transform;
		GameObject after = Prefab("AfterImage");
		// "Ninja_Run_0" is also the first frame of the player's Run clip, so Def returns the id
		// already made there.
		Sprite(after, "Ninja_Run_0");
		Add<AfterImage>(after);
		afterImage = after.transform;
		GameObject plus = Prefab("EffectPlusScore");
		EffectPlusScore plusScore = Add<EffectPlusScore>(plus);
		// Five digits, followed by a "Plus" sprite at the prefab's origin.
		plusScore.NumbersSprite = Digits(plus.transform, 5, "Number_0");
		plusScore.Plus = Sprite(Obj("Plus", plus.transform, 0f, 0f), "Plus");
		effectPlusScore = plus.transform;
		GameObject soul = Prefab("BurningSoul");
		Anim(soul, Clips("Soul", "Soul"));
		// The soul's AudioSource goes on the soul object itself, with clip "GetSoul".
		Add<SoulFollowingTarget>(soul).GetSoul = Sound(soul, "GetSoul", 0.3f);
		burningSoul = soul.transform;

		soundStep0 = SoundPrefab("SoundStep0");
		soundStep1 = SoundPrefab("SoundStep1");
		// The enemy slash prefab gets two clips (MaxIndex 1), and the pot break prefab gets one
		// (MaxIndex 0).
		soundSlashEnemy = OneShot("SoundSlashEnemy", 2);
		soundBreakPot = OneShot("SoundBreakPot", 1);

		GameObject potGo = Prefab("Pot");
		potGo.tag = "Pot";
		potGo.layer = enemy;
		// Pot0 and Pot1 loop, and the two Break clips play once. The pot starts on "Pot_Pot0_0".
		Anim(potGo, Clips("Pot", "Pot0", "Pot1", "Pot0_Break!", "Pot1_Break!"));
		Box(potGo, 0f, 0.07f, 0.12f, 0.14f, false);
		Pot potScript = Add<Pot>(potGo);
		potScript.Prefab_BreakPot = soundBreakPot;
		potScript.Prefab_BurningSoul = burningSoul;
		pot = potGo.transform;

		string[] pieceNames = { "ScarescrowDiePiece0_0", "ScarescrowDiePiece0_1", "ScarescrowDiePiece1_0", "ScarescrowDiePiece1_1", "ScarescrowDiePiece2_0", "ScarescrowDiePiece2_1" };
		// Type.GetType with "ScarescrowDiePiece0_0, BlindNinja" looks up the class of that name in
		// the BlindNinja assembly. The piece's sprite uses the same name.
		diePieces = Array.ConvertAll(pieceNames, n => { GameObject p = Prefab(n); Sprite(p, n); p.AddComponent(Type.GetType(n + ", BlindNinja")); return p.transform; });
		scarecrowBlue = Scarecrow("ScarecrowBlue", 0);
		// The scarecrows differ only in name, clip names and enemyColorIndex: 0 for blue, 1 for
		// red.
		scarecrowRed = Scarecrow("ScarecrowRed", 1);

		GameObject shurikenGo = Prefab("Shuriken");
		shurikenGo.layer = enemyAttack;
		Anim(shurikenGo, Clips("Shuriken", "Shuriken_Warning1", "Shuriken_Warning2!", "Shuriken_Rotate"));
		// The root is a 0.1 trigger box on the EnemyAttack layer. HitBox adds a child on the Enemy
		// layer, tagged "Shuriken", 0.14 by 0.19.
		Box(shurikenGo, 0f, 0f, 0.1f, 0.1f, true);
		Shuriken shurikenScript = Add<Shuriken>(shurikenGo);
		shurikenScript.colAttacked = HitBox(shurikenGo, "Shuriken", 0f, 0.14f);
		shurikenScript.Effect_HitOutShuriken = effectHitOutShuriken;
		shurikenScript.AsHitOut = Sound(Obj("HitOut", shurikenGo.transform, 0f, 0f), "HitOut", 0.5f);
		shurikenScript.AsRotate = Sound(Obj("Rotate", shurikenGo.transform, 0f, 0f), "Rotate", 3f);
		shurikenScript.ClipsHitOut = new AudioClip[] { new AudioClip("HitOut0", 0.5f) };
		shuriken = shurikenGo.transform;

		cloud = Scenery<BgCloud>("Cloud", "Cloud0");
		// Scenery returns the transform, so the BgCloud it added is fetched again here to be
		// configured.
		BgCloud cloudScript = cloud.GetComponent<BgCloud>();
		cloudScript.SpriteNamePrefix = "Cloud";
		// With prefix "Cloud" and MaxIndex 2, the names Cloud0 to Cloud2 lie within the ten that
		// BuildMain defined.
		cloudScript.MaxIndex = 2;
		cloudScript.relativeSpeed = 0.05f;
		cloudScript.AbsSpeed = 0.02f;
		front = Scenery<BGObjectFront>("Front", "BgFront0");
		tree0 = Scenery<BgTree>("Tree0", "Tree0");
		tree1 = Scenery<BgTree>("Tree1", "Tree1");
		bud0 = Bud("Bud0");
		bud1 = Bud("Bud1");
		GameObject petalGo = Prefab("Petal");
		Anim(petalGo, Clips("Petal", "Petal"));
		Add<Petal>(petalGo);
		petal = petalGo.transform;
		snow = Scenery<Snow>("Snow", "Snow");
		// Both snow prefabs show the same sprite, "Snow", each with its own script type.
		snow2 = Scenery<Snow2>("Snow2", "Snow");
	}

	static Transform Scarecrow(string name, int colorIndex)
	{
		GameObject go = Prefab(name);
		// Same split as the shuriken: a trigger body box on EnemyAttack, and a tagged hit box
		// child on Enemy.
		go.layer = enemyAttack;
		EnemyScarecrow es = Add<EnemyScarecrow>(go);
		es.animEnemy = Anim(go, Clips(name, "Idle", "Jump", "Fall", "Fall1", "Land!", "In!"));
		Box(go, 0f, 0.1f, 0.1f, 0.2f, true);
		es.Center = Obj("Center", go.transform, 0f, 0.1f).transform;
		es.RayToGround1 = Obj("RayToGround1", go.transform, 0.04f, 0.2f).transform;
		es.RayToGround2 = Obj("RayToGround2", go.transform, -0.04f, 0.2f).transform;
		es.colAttacked = HitBox(go, "EnemyScarecrow", 0.1f, 0.14f);
		es.Prefab_EffectSurprise = effectSurprise;
		es.Prefab_BurningSoul = burningSoul;
		es.Prefab_SoundSlashEnemy = soundSlashEnemy;
		es.Prefab_DiePieces = diePieces;
		es.enemyColorIndex = colorIndex;
		return go.transform;
	}

	/// <summary>A child collider, tagged, on the layer that the slash hits.</summary>
	static Collider HitBox(GameObject owner, string tag, float centerY, float size)
	{
		GameObject hitbox = Obj("HitBox", owner.transform, 0f, 0f);
		hitbox.tag = tag;
		hitbox.layer = enemy;
		// The height is size plus 0.05. For example, size 0.14 gives a box 0.14 wide and 0.19
		// tall, centred at (0, centerY) in the child.
		return Box(hitbox, 0f, centerY, size, size + 0.05f, false);
	}

	static Transform Effect(string name)
	{
		GameObject go = Prefab(name);
		// For example, Effect("EffectJump") makes one clip, "EffectJump", that plays once: six
		// frames at 12 fps, so 0.5 seconds.
		Anim(go, Clips(name, name + "!"));
		Add<SelfDespawnOnAnimComplete>(go).PoolName = "Effect";
		return go.transform;
	}

	static Transform SoundPrefab(string name)
	{
		GameObject go = Prefab(name);
		Add<SoundStep>(go).audio.clip = new AudioClip(name, 0.2f);
		return go.transform;
	}

	static Transform OneShot(string name, int clipCount)
	{
		GameObject go = Prefab(name);
		PlaySoundOneShot oneShot = Add<PlaySoundOneShot>(go);
		oneShot.Clips = new AudioClip[clipCount];
		for (int i = 0; i < clipCount; i++)
			oneShot.Clips[i] = new AudioClip(name + i, 0.4f);
		// The last valid index into Clips: 1 for two clips, 0 for one.
		oneShot.MaxIndex = clipCount - 1;
		return go.transform;
	}

	static Transform Scenery<T>(string name, string spriteName) where T : MonoBehaviour
	{
		GameObject go = Prefab(name);
		Sprite(go, spriteName);
		Add<T>(go);
		return go.transform;
	}

	static Transform Bud(string name)
	{
		GameObject go = Prefab(name);
		// AnimNamePrefix "Bud" with MaxIndex 1 covers exactly the two clips Bud0 and Bud1, both
		// looping.
		Anim(go, Clips(name, "Bud0", "Bud1"));
		BgAnimatedObject bud = Add<BgAnimatedObject>(go);
		bud.AnimNamePrefix = "Bud";
		bud.MaxIndex = 1;
		bud.relativeSpeed = 0.8f;
		return go.transform;
	}

	static ScoreGameOver Counter(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, -10000f, 0f);
		ScoreGameOver counter = Add<ScoreGameOver>(go);
		// Seven digits, starting on "GameoverNumber_0". Any "GameoverNumber_" name plus one digit
		// was already defined by BuildMain.
		counter.NumbersSprite = Digits(go.transform, 7, "GameoverNumber_0");
		counter.SpriteNamePrefix = "GameoverNumber_";
		return counter;
	}

	static ScoreDisplayOnce Record(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, -10000f, 0f);
		ScoreDisplayOnce record = Add<ScoreDisplayOnce>(go);
		record.NumbersSprite = Digits(go.transform, 7, "Number_0");
		record.SpriteNamePrefix = "Number_";
		return record;
	}

	/// <summary>A main-menu or popup button: on a tap in the main menu it sends its message to the target.</summary>
	static Transform Button(string name, Transform parent, float x, float y, GameObject target, string messageUp)
	{
		// Buttons sit 0.01 nearer in z than their parent. Each has its own sprite named after the
		// button and a 0.25 by 0.2 box.
		GameObject go = Obj(name, parent, x, y, -0.01f);
		Sprite(go, name);
		Box(go, 0f, 0f, 0.25f, 0.2f, false);
		StartButtonLastWolf button = Add<StartButtonLastWolf>(go);
		button.targetObject = target;
		button.messageName_Up = messageUp;
		return go.transform;
	}

	static GameObject Anchor(string name, Transform parent, UIResolutionSetting.AnchorH anchorH, float offsetX, float y)
	{
		// The y is set directly, and the horizontal place comes from anchorH and OffsetX.
		GameObject go = Obj(name, parent, 0f, y);
		UIResolutionSetting anchor = Add<UIResolutionSetting>(go);
		anchor.anchorH = anchorH;
		anchor.OffsetX = offsetX;
		return go;
	}

	static tk2dSprite[] Digits(Transform parent, int count, string spriteName)
	{
		tk2dSprite[] digits = new tk2dSprite[count];
		for (int i = 0; i < count; i++)
			digits[i] = Sprite(Obj("Digit" + i, parent, -0.075f * i, 0f), spriteName);
		return digits;
	}

	static tk2dSpriteAnimation PlayerClips(string name)
	{
		// Twelve clips with Idle first, so an animated sprite built from this library starts on
		// the Idle clip's first frame.
		return Clips(name, "Idle", "Run", "Start!", "Land!", "RunAttack!", "JumpAttack!", "Die!", "Jump", "Jump2_0", "Jump2_1", "Fall", "JumpShortFall");
	}

	/// <summary>A library of clips of blank frames, each frame its own sprite; a name ending in ! plays once, the others loop.</summary>
	static tk2dSpriteAnimation Clips(string name, params string[] clipNames)
	{
		return new tk2dSpriteAnimation {
			clips = Array.ConvertAll(clipNames, c => {
				// TrimEnd strips the trailing "!" so the clip is looked up by its bare name; the
				// "!" only chooses the wrap mode below.
				string clipName = c.TrimEnd('!');
				// Every clip gets six frames. Frame i is named name_clip_i, for example
				// "Pot_Pot0_Break_0" to "Pot_Pot0_Break_5", and each frame name is defined in the
				// collection.
				tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[6];
				for (int i = 0; i < frames.Length; i++)
				{
					frames[i] = new tk2dSpriteAnimationFrame { spriteName = name + "_" + clipName + "_" + i };
					Def(frames[i].spriteName);
				}
				// At 12 fps, a six-frame clip lasts 0.5 seconds.
				return new tk2dSpriteAnimationClip { name = clipName, fps = 12f, frames = frames,
					wrapMode = c.EndsWith("!") ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop };
			}) };
	}

	/// <summary>Adds a blank sprite definition: digits are 24 pixels wide, land tiles half a unit, clouds one.</summary>
	static int Def(string spriteName)
	{
		// A name that is already defined returns its existing id, so repeated calls never add
		// duplicates.
		int id = sprites.GetSpriteIdByName(spriteName);
		if (id >= 0)
			return id;
		// Rules are checked in order. Any name containing "Number" gets 0.075 by 0.1, names
		// starting with "Land" get 0.5 by 0.5, names starting with "Cloud" or "BgFront" get 1 by
		// 0.4, and everything else gets 0.2 by 0.2.
		Vector3 size = spriteName.Contains("Number") ? new Vector3(0.075f, 0.1f, 0f) : spriteName.StartsWith("Land") ? new Vector3(0.5f, 0.5f, 0f)
			: spriteName.StartsWith("Cloud") || spriteName.StartsWith("BgFront") ? new Vector3(1f, 0.4f, 0f) : new Vector3(0.2f, 0.2f, 0f);
		sprites.spriteDefinitions.Add(new tk2dSpriteDefinition(spriteName, size));
		// A new definition's id is its index, one less than the new count.
		return sprites.spriteDefinitions.Count - 1;
	}

	static tk2dSprite Sprite(GameObject go, string spriteName)
	{
		tk2dSprite sprite = Add<tk2dSprite>(go);
		sprite.collection = sprites;
		sprite.spriteId = Def(spriteName);
		return sprite;
	}

	static tk2dAnimatedSprite Anim(GameObject go, tk2dSpriteAnimation clips)
	{
		tk2dAnimatedSprite anim = Add<tk2dAnimatedSprite>(go);
		anim.collection = sprites;
		anim.anim = clips;
		// Starts on the first frame of the library's first clip, defining it if needed.
		anim.spriteId = Def(clips.clips[0].frames[0].spriteName);
		return anim;
	}

	static AudioSource Sound(GameObject go, string clipName, float length)
	{
		AudioSource source = Add<AudioSource>(go);
		source.clip = new AudioClip(clipName, length);
		return source;
	}

	static BoxCollider Box(GameObject go, float centerX, float centerY, float width, float height, bool trigger)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.center = new Vector3(centerX, centerY, 0f);
		// Every box is 0.2 deep in z; only its width and height vary.
		box.size = new Vector3(width, height, 0.2f);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		// Prefabs start inactive and have no parent.
		go.active = false;
		return go;
	}

	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0f)
	{
		GameObject go = new GameObject(name);
		// The parent is set first, so the position is relative to it, or to the world when the
		// parent is null.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}
}

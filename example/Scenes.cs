// The host's part of the scenes that a play of level 0 passes through, and the parts that every level shares:
// just the objects, names, tags, components, sprite names and public fields that the scripts look up.
// Engine scenes and prefabs are not written; this lays them out as Unity would load them. Tests add their own.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Maps each scene name to the method that builds it. The dictionary is public, so entries can
	/// be added before a load.
	/// </summary>
	public static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action> {
		{ "GameNameScene", GameName }, { "GameIntroduceScene", GameIntroduce }, { "01_qbdjhScene", Qbdjh },
		{ "CalculateScoreScene", CalculateScore }, { "ShowSocreScene", ShowScore }, { "FailScene", Fail },
	};

	// Starts a fresh world whose level loads lay out the scenes above (and any a test adds).
	public static void Start(string dataFolder) {
		Engine.Reset(dataFolder);
		// A name with no entry lays out nothing. Settle has already destroyed the old root
		// objects, so the loaded scene stays empty.
		Engine.sceneLoader = name => { Action lay; if (layouts.TryGetValue(name, out lay)) lay(); };
	}

	/// <summary>
	/// The parent is attached before the position is set. x and y are given as a world position,
	/// and z is always 0.
	/// </summary>
	public static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Only stores the list of sprite names. Which one is shown is left to the sprite component.
	/// </summary>
	public static T Sprite<T>(string name, float x, float y, GameObject parent, params string[] names) where T : tk2dBaseSprite {
		T sprite = Obj(name, x, y, parent).AddComponent<T>();
		sprite.spriteNames = names;
		return sprite;
	}
	public static tk2dSprite Sprite(string name, float x, float y, GameObject parent, params string[] names) {
		return Sprite<tk2dSprite>(name, x, y, parent, names);
	}

	public static tk2dTextMesh Text(string name, GameObject parent = null, float x = 0, float y = 0) {
		return Obj(name, x, y, parent).AddComponent<tk2dTextMesh>();
	}

	// A tk2d button; with sprite names, its first child is the sliced sprite that shows them.
	public static tk2dUIItem Button(string name, GameObject parent = null, params string[] names) {
		tk2dUIItem item = Obj(name, 0, 0, parent).AddComponent<tk2dUIItem>();
		// The child is named "Sprite" and sits at the button's own origin.
		if (names.Length > 0) Sprite<tk2dSlicedSprite>("Sprite", 0, 0, item.gameObject, names);
		return item;
	}

	public static GameObject Camera() {
		// The camera sits at 320,480, the centre of the 640 x 960 screen. Its MainCamera tag is
		// what Camera.main looks up.
		GameObject camera = Obj("tk2dCamera", 320, 480);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	// What every mini-game scene holds: the camera, the captions, the pause prefabs and the first-play hint.
	public static GameObject Level() {
		// Every object passed to Engine.Prefab leaves the world and becomes a template only, so it
		// is neither found nor updated. CaptionController keeps direct references to three of
		// these templates. The pause and hint templates are reachable only by name through
		// Resources.Load.
		GameObject camera = Camera();
		CaptionController captions = Obj("CaptionControllerObject").AddComponent<CaptionController>();
		// x 900 lies right of the 640-wide screen, so the caption starts off screen. The same
		// holds for the warn prefab below.
		GameObject ready = Sprite("ReadyGoPrefab", 900, 600, null, "ready", "go").gameObject;
		ready.AddComponent<ReadyGoController>();
		captions.readyGoPrefab = Engine.Prefab("ReadyGoPrefab", ready);
		GameObject level = Obj("LevelPrefab", 320, 600);
		level.AddComponent<LevelController>();
		Sprite("LevelSprite", 320, 600, level, "perfect", "great", "good", "okay");
		captions.levelPrefab = Engine.Prefab("LevelPrefab", level);
		GameObject warn = Obj("WarnPrefab", 900, 480);
		warn.AddComponent<WarnController>();
		Sprite("RefereeSprite", 900, 480, warn, "referee");
		captions.warnPrefab = Engine.Prefab("WarnPrefab", warn);

		GameObject pauseAndResume = Obj("PauseAndResume", 680, 900);
		pauseAndResume.AddComponent<PauseAndResumeController>();
		// Both pause and resume buttons get a sliced sprite child showing one sprite name each.
		Button("PauseButton", pauseAndResume, "button_pause");
		Button("ResumeButton", pauseAndResume, "button_resume");
		Engine.Prefab("PauseAndResume", pauseAndResume);
		GameObject pause = Obj("PausePrefab", 320, 480);
		pause.AddComponent<PauseController>();
		// These three buttons get no sprite names, so they have no Sprite child.
		foreach (string name in new[] { "ContinueButton", "ListButton", "AgainButton" }) Button(name, pause);
		// Sound and music each list their on name first and their off name second.
		Button("SoundButton", pause, "button_soundOn", "button_soundOff");
		Button("MusicButton", pause, "button_musicOn", "button_musicOff");
		Engine.Prefab("PausePrefab", pause);
		GameObject hint = Obj("FingerHintPrefab", 320, 200);
		hint.AddComponent<FingerHintController>();
		// The hint carries a tk2dSpriteAnimator next to its controller.
		hint.AddComponent<tk2dSpriteAnimator>();
		Engine.Prefab("FingerHintPrefab", hint);
		return camera;
	}

	public static PtsController Points() {
		// PtsSprite holds an Animation and the NumberTextMesh text that Play.cs reads for the
		// points.
		GameObject pts = Obj("PtsSprite", 100, 900);
		pts.AddComponent<Animation>();
		Text("NumberTextMesh", pts);
		return pts.AddComponent<PtsController>();
	}

	public static TimeController Timer() {
		// Placed at the same 100,900 spot as PtsSprite. It carries two text children, one for
		// seconds and one for milliseconds.
		GameObject time = Obj("TimeSprite", 100, 900);
		time.AddComponent<Animation>();
		Text("SecondTextMesh", time);
		Text("MillisecondTextMesh", time);
		return time.AddComponent<TimeController>();
	}

	// The row of SimpleButtons under ButtonManager, red, yellow and blue from left to right (no yellow for two).
	public static GameObject Buttons(int count) {
		GameObject manager = Obj("ButtonManager", 320, 100);
		// Two buttons drop yellow, so red and blue keep the two ends of the row.
		string[] names = count == 2 ? new[] { "RedButton", "BlueButton" } : new[] { "RedButton", "YellowButton", "BlueButton" };
		for (int i = 0; i < names.Length; i++) {
			// The integer division 400 / (n - 1) spaces the buttons. Three buttons get a step of
			// 200, giving x 120, 320 and 520. Two buttons get a step of 400, giving x 120 and 520.
			GameObject button = Obj(names[i], 120 + 400 / (names.Length - 1) * i, 100, manager);
			button.AddComponent<SimpleButton>();
			// Each collider is a 150 x 150 box centred on its button. Physics.Raycast tests only
			// its x and y.
			button.AddComponent<Collider>().size = new Vector3(150, 150, 0);
		}
		// ButtonManager is added after all buttons exist under it.
		manager.AddComponent<ButtonManager>();
		return manager;
	}

	static void GameName() {
		Camera();
		// Fields are wired straight to the four texts. Play.cs finds the same texts again by their
		// names.
		NameAnimation name = Obj("NameAnimation").AddComponent<NameAnimation>();
		name.currentText = Text("CurrentText");
		name.firstText = Text("FirstText");
		name.secondText = Text("SecondText");
		name.thirdText = Text("ThirdText");
	}

	static void GameIntroduce() {
		Camera();
		IntroduceController intro = Obj("IntroduceController").AddComponent<IntroduceController>();
		// ScoreBg starts at x 1020, off the right edge of the screen.
		intro.scoreBgObject = Obj("ScoreBg", 1020, 500);
		intro.pointerObject = Obj("Pointer", 0, 450);
		// The pointer gets a Renderer so its visibility can be switched.
		intro.pointerObject.AddComponent<Renderer>();
		intro.s_text = Text("SText", null, 100, 500);
		intro.a_text = Text("AText", null, 200, 500);
		intro.b_text = Text("BText", null, 300, 500);
		intro.c_text = Text("CText", null, 400, 500);
		intro.d_text = Text("DText", null, 500, 500);
		intro.e_text = Text("EText", null, 600, 500);
		intro.introduceText = Text("IntroduceText");
		// PlayButton has no sprite names. Play.cs presses it through Engine.Press.
		intro.playButton = Button("PlayButton");
	}

	static void Qbdjh() {
		// Adds the shared level parts, puts the level's main controller on the camera, and hangs
		// the button controller on the ButtonManager row.
		GameObject camera = Level();
		camera.AddComponent<QBDJHMainController>();
		Points();
		Buttons(3).AddComponent<QBDJHButtonController>();
		// Thieves stand at x 120, 320 and 520, the same x as the red, yellow and blue buttons.
		// Each can show three thief sprites.
		for (int i = 0; i < 3; i++) Sprite("ThiefSprite" + i, 120 + 200 * i, 500, null, "01_thief0", "01_thief1", "01_thief2");
		Sprite("FistSprite", 0, 0, null, "01_fist");
		Text("TimeText", null, 540, 900);
		// The MissController is added to the object Prefab returns, which is the template itself,
		// so every copy made from MissPrefab carries it.
		Engine.Prefab("MissPrefab", Sprite("MissPrefab", 0, 650, null, "01_miss").gameObject).AddComponent<MissController>();
	}

	static void CalculateScore() {
		Camera();
		CalculateScore score = Obj("CalculateScore").AddComponent<CalculateScore>();
		score.GardeBG = Obj("GardeBG", 320, 400);
		// Seven blocks, Sprite0 to Sprite6, step from x 560 down to 80 (560 - 80 * 6). Each can
		// show block0 or block1.
		for (int i = 0; i < 7; i++) Sprite("Sprite" + i, 560 - 80 * i, 400, score.GardeBG, "block0", "block1");
		score.scoreObject = Text("ScoreText").gameObject;
		score.gradePointer = Obj("GradePointer", 0, 350);
		score.shadeObject = Obj("Shade");
		score.coinObject = Obj("Coin");
		// The coin starts with its renderer off.
		score.coinObject.AddComponent<Renderer>().enabled = false;
		// Seven grade sprites, score_0 to score_6. Play.cs reads them as s, a, b, c, d, e, f by
		// their digit.
		score.gradeSprite = Sprite("GradeSprite", 320, 700, null, "score_0", "score_1", "score_2", "score_3", "score_4", "score_5", "score_6");
		// A spriteId of -1 selects none of the names at the start.
		score.gradeSprite.spriteId = -1;
		Engine.Prefab("HighScorePrefab", Obj("HighScorePrefab", 320, 800));
	}

	static void ShowScore() {
		Camera();
		ShowScoreController show = Obj("ShowScoreController").AddComponent<ShowScoreController>();
		show.worldScoreText = Text("WorldScoreText");
		show.bestScoreText = Text("BestScoreText");
		show.againButton = Button("AgainButton");
		show.nextButton = Button("NextButton");
		show.listButton = Button("ListButton");
		show.shareButton = Button("ShareButton", null, "home_weiboShare", "home_weixinShare");
		// Fills the first three entries of unitTextArray. Play.cs prints UnitText0 and UnitText1
		// beside the two scores.
		for (int i = 0; i < 3; i++) show.unitTextArray[i] = Text("UnitText" + i);
	}

	static void Fail() {
		Camera();
		// KidSprite, PrisonSprite and KanbanSprite start above the 960-high screen, at y 1400 and
		// 1500.
		Obj("KidSprite", 320, 1400);
		// KanbanSprite is the child of PrisonSprite. GoalText and ScoreText hang under it.
		GameObject kanban = Obj("KanbanSprite", 320, 1500, Obj("PrisonSprite", 320, 1500));
		Text("GoalText", kanban);
		Text("ScoreText", kanban);
		Button("ListButton");
		Button("SkipButton");
		Button("ReplayButton");
		GameObject tips = Obj("Tips_UseKey", 320, 480);
		// The controller's fields point into the tips object. Instantiate remaps such references
		// to the matching objects in each copy.
		UseKeyController useKey = tips.AddComponent<UseKeyController>();
		useKey.noButton = Button("NoButton", tips);
		useKey.yesButton = Button("YesButton", tips);
		useKey.hintSprite = Sprite("HintSprite", 320, 500, tips, "useKeyHint", "keyNotEnoughHint");
		useKey.tipSprite = Sprite("TipSprite", 320, 700, tips, "tips_title_useKey", "tips_title_tips");
		// Registering Tips_UseKey removes it from the scene, so it exists only as a template to
		// instantiate.
		Engine.Prefab("Tips_UseKey", tips);
		Obj("FailController").AddComponent<FailController>();
	}
}

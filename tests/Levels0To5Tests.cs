// Levels 0 to 5 played as a user would: each scene laid out with just what its scripts look up, the screen read,
// the keys pressed; the level and score handed to MainController, the next scene, and the wrong press that warns.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A static constructor registers a layout builder under five scene names, so loading one of those
/// scenes builds it from Scenes and Engine helpers. Each Fact first calls Begin, which sets
/// MainController's level, loads that level's scene and checks the finger hint and ReadyGo caption.
/// It then drives frames and key presses while reading sprites, text meshes and tags, and ends in
/// AssertHanded, RunUntilWarned or both. The helpers share no state beyond what the base class
/// resets and seeds for each test.
/// </summary>
public class Levels0To5Tests : GameTest {

	/// <summary>
	/// Registered once per class, before any test here loads a scene; level 2's test expects
	/// 03_bhxjjScene, so each scene name runs one ahead of its level number.
	/// </summary>
	static Levels0To5Tests() {
		Scenes.layouts["02_ssmrzScene"] = Ssmrz;
		Scenes.layouts["03_bhxjjScene"] = Bhxjj;
		Scenes.layouts["04_xbchjScene"] = Xbchj;
		Scenes.layouts["05_bkdymqScene"] = Bkdymq;
		Scenes.layouts["06_zdwycScene"] = Zdwyc;
	}

	// The tk2dUIManager row of tk2d buttons, each with its sliced sprite.
	static GameObject UIButtons(params string[] names) {
		GameObject manager = Scenes.Obj("tk2dUIManager");
		foreach (string name in names) Scenes.Button(name, manager, name);
		// Returned so the caller can add the level's button controller to this same manager
		// object.
		return manager;
	}

	static GameObject Template(string tag, GameObject go) {
		// The tag is set before Engine.Prefab is given the object; Level3 and Level4 later look up
		// the level's stairs and dashes by these tags.
		go.tag = tag;
		return Engine.Prefab(go.name, go);
	}

	static void Ssmrz() {
		SSMRZMainController main = Scenes.Level().AddComponent<SSMRZMainController>();
		Scenes.Timer();
		GameObject buttons = Scenes.Buttons(3);
		// Each button gets a text mesh named with Button replaced by Text, e.g. RedButton gives
		// RedText, which Level1's test reads to pick its key.
		foreach (Transform button in buttons.transform) Scenes.Text(button.name.Replace("Button", "Text"), button.gameObject);
		buttons.AddComponent<SSMRZButtonController>();
		main.veilObject = Scenes.Sprite("VeilSprite", 320, 500, null).gameObject;
		main.veilObject.AddComponent<tk2dSpriteAnimator>();
		for (int i = 0; i < 6; i++) main.nevusArray[i] = Scenes.Sprite("Nevus" + i, 200 + 50 * i, 500, null).gameObject;
	}

	static void Bhxjj() {
		BHXJJMainController main = Scenes.Level().AddComponent<BHXJJMainController>();
		Scenes.Timer();
		Scenes.Buttons(2).AddComponent<BHXJJButtonController>();
		// The chick's sprite names include 03_chick4, the name Level2's test waits for when it
		// tips over; the wings are its children, so they follow its angle.
		main.chickObject = Scenes.Sprite("ChickSprite", 320, 400, null, "03_chick2", "03_chick3", "03_chick4").gameObject;
		main.leftWing = Scenes.Obj("LeftWing", 250, 400, main.chickObject).AddComponent<tk2dSpriteAnimator>();
		main.rightWing = Scenes.Obj("RightWing", 390, 400, main.chickObject).AddComponent<tk2dSpriteAnimator>();
		Scenes.Obj("FloorSprite", 320, 300);
	}

	static void Xbchj() {
		XBCHJMainController main = Scenes.Level().AddComponent<XBCHJMainController>();
		Scenes.Timer();
		UIButtons("RedButton", "BlueButton").AddComponent<XBCHJButtonController>();
		GameObject boy = Scenes.Sprite("boyAnimationSprite", 100, 300, null, "04_boy").gameObject;
		main.boyAnimatedSprite = boy.AddComponent<tk2dSpriteAnimator>();
		main.stairPrefab = Template("stair", Scenes.Sprite("StairSprite", 150, 250, null).gameObject);
		main.doorPrefab = Engine.Prefab("DoorSprite", Scenes.Sprite("DoorSprite", 0, 0, null, "04_closeDoor", "04_openDoor").gameObject);
		main.bagPrefab = Engine.Prefab("BagSprite", Scenes.Obj("BagSprite"));
		main.bgSprite = Scenes.Sprite("BgSprite", 320, 480, null);
		main.floorSprite = Scenes.Sprite("FloorSprite", 320, 200, null);
	}

	static void Bkdymq() {
		BKDYMQMainController main = Scenes.Level().AddComponent<BKDYMQMainController>();
		Scenes.Timer();
		Scenes.Buttons(3).AddComponent<BKDYMQButtonController>();
		tk2dSprite[] faces = new tk2dSprite[3], dashes = new tk2dSprite[3];
		for (int i = 0; i < 3; i++) {
			// Face i and DashReference i share an x of 120 + 200 * i, giving 120, 320 and 520;
			// Fill sorts the dashes into colour columns by that x.
			faces[i] = Scenes.Sprite("Face" + i, 120 + 200 * i, 800, null, "face1", "face2", "face3", "face4");
			dashes[i] = Scenes.Sprite("DashReference" + i, 120 + 200 * i, 300, null);
		}
		main.face1 = faces[0]; main.face2 = faces[1]; main.face3 = faces[2];
		main.dashReference01 = dashes[0]; main.dashReference02 = dashes[1]; main.dashReference03 = dashes[2];
		main.dashPrefab = Template("dash", Scenes.Sprite("DashSprite", 0, 0, null).gameObject);
		main.badmintionPrefab = Template("badminton", Scenes.Sprite("BadmintonSprite", 0, 0, null).gameObject);
	}

	static void Zdwyc() {
		Scenes.Level().AddComponent<ZDWYCMainController>();
		Scenes.Timer();
		UIButtons("RedButton", "YellowButton", "BlueButton").AddComponent<ZDWYCButtonController>();
		Scenes.Sprite("GirlSprite", 320, 600, null, "06_girl1", "06_girl2", "06_girl3", "06_girl4");
		Scenes.Obj("HandSpriteAnimator").AddComponent<tk2dSpriteAnimator>();
		// NumberText, at 320, 800, is the slap count Level5's test reads; its shadow is made its
		// child.
		Scenes.Text("NumberTextShadow", Scenes.Text("NumberText", null, 320, 800).gameObject);
	}

	static bool Visible(string name) {
		GameObject go = GameObject.Find(name);
		// False both when no active object has this name and when its renderer is turned off.
		return go != null && go.renderer.enabled;
	}

	// Loads a level's scene as the level list does; a first play shows the finger hint ("hint" + fingers) until a
	// click, which starts the level (its ReadyGo caption).
	static void Begin(int level, int fingers) {
		Main.currentGameLevel = level;
		Load(Main.GetSceneName(level));
		// Three frames pass before the hint or caption is looked for.
		Frames(3);
		GameObject hint = GameObject.Find("FingerHintPrefab(Clone)");
		if (fingers > 0) {
			Assert.Equal("hint" + fingers, hint.GetComponent<tk2dSpriteAnimator>().playingClip);
			Assert.Null(GameObject.Find("ReadyGoPrefab(Clone)"));
			// The click goes to a screen point, not to an object.
			Engine.Click(new Vector3(320, 700, 0));
			Frames(1);
			Assert.Null(GameObject.Find("FingerHintPrefab(Clone)"));
		} else Assert.Null(hint);
		Assert.NotNull(GameObject.Find("ReadyGoPrefab(Clone)"));
	}

	static void AssertHanded(int level, float min, float max) {
		Assert.Equal("CalculateScoreScene", Application.loadedLevelName);
		Assert.Equal(level, Main.currentGameLevel);
		Assert.InRange(Main.currentScore, min, max);
	}

	static void RunUntilWarned() {
		// Ten seconds of game time at most for the wrong press to lead to WarnScene.
		RunUntil(() => Application.loadedLevelName == "WarnScene", 10);
	}

	[Fact]
	public void Level0PunchesTheThiefShownForSevenSecondsAndAMissScoresNothing() {
		Begin(0, 1);
		RunUntil(() => Thief() >= 0, 3);
		int hits = 0;
		bool missed = false;
		for (int frame = 0; Application.loadedLevelName == "01_qbdjhScene"; frame++) {
			// Presses only on every fourth frame and while the timer's fraction lies between 0.2
			// and 0.8, e.g. 3.45 % 1 gives 0.45, which allows a press.
			float fraction = float.Parse(Shown("TimeText")) % 1;
			if (frame % 4 == 0 && fraction > 0.2f && fraction < 0.8f) {
				if (!missed) {
					// (Thief() + 1) % 3 is never the thief's key: thief 2 gives key 0, Z; the
					// first such press must show MissPrefab and leave the counter at 000.
					Engine.KeyDown(keys[(Thief() + 1) % 3]);
					Frames(1);
					Assert.NotNull(GameObject.Find("MissPrefab(Clone)"));
					Assert.Equal("000", Shown("NumberTextMesh"));
					missed = true;
					// Skips the Frames call below, since one frame has already run.
					continue;
				}
				Engine.KeyDown(keys[Thief()]);
				hits++;
			}
			Frames(1);
		}
		// The handed score must equal the hit count exactly.
		Assert.InRange(hits, 25, 40);
		AssertHanded(0, hits, hits);
	}

	/// <summary>
	/// -1 when none of ThiefSprite0 to ThiefSprite2 is visible.
	/// </summary>
	static int Thief() { return Enumerable.Range(0, 3).FirstOrDefault(i => Visible("ThiefSprite" + i), -1); }

	[Fact]
	public void Level1CountsTheMolesNineTimesAndAWrongCountWarns() {
		string[] labels = { "RedText", "YellowText", "BlueText" };
		Begin(1, 0);
		for (int round = 0; round < 9; round++) {
			RunUntil(() => Visible("RedText"), 5);
			// Counting after six more frames makes each round seven frames; 9 rounds are 63 frames
			// at 1/30 s, 2.1 s.
			Frames(6);
			string moles = Enumerable.Range(0, 6).Count(i => Visible("Nevus" + i)).ToString();
			// Presses the key at the index of the label showing the counted number.
			Engine.KeyDown(keys[Array.FindIndex(labels, label => Shown(label) == moles)]);
			RunUntil(() => !Visible("RedText"), 5);
		}
		AssertHanded(1, 2.05f, 2.15f); // 9 rounds of 7 frames from the moles shown to the press
		Begin(1, 0);
		RunUntil(() => Visible("RedText"), 5);
		string shown = Enumerable.Range(0, 6).Count(i => Visible("Nevus" + i)).ToString();
		Engine.KeyDown(keys[Array.FindIndex(labels, label => Shown(label) != shown)]);
		RunUntilWarned();
	}

	[Fact]
	public void Level2FlapsTheChickUprightUntilItTipsOver() {
		Begin(2, 1);
		for (int frame = 0; frame < 30 * 7; frame++) {
			float tilt = GameObject.Find("ChickSprite").transform.eulerAngles.z;
			// eulerAngles.z lies in 0 to 360, so a tilt from 3 to 180 is answered by Z and one
			// from 180 to 357 by X; within 3 degrees of upright, and on odd frames, nothing is
			// pressed.
			if (frame % 2 == 0 && tilt > 3 && tilt < 180) Engine.KeyDown(KeyCode.Z);
			if (frame % 2 == 0 && tilt > 180 && tilt < 357) Engine.KeyDown(KeyCode.X);
			Frames(1);
		}
		// After the balancing loop of 7 s the chick must still be up; with no more presses it then
		// falls within 5 s.
		Assert.NotEqual("03_chick4", SpriteName("ChickSprite"));
		RunUntil(() => SpriteName("ChickSprite") == "03_chick4", 5);
		RunUntil(() => Application.loadedLevelName != "03_bhxjjScene", 3);
		AssertHanded(2, 5.5f, 8); // 5.5 s flapping after ReadyGo, then the fall
	}

	// Alternates Z and X, a step every tenth of a second.
	static void Climb(int steps) {
		for (int i = 0; i < steps; i++) { Engine.KeyDown(keys[i % 2]); Frames(3); }
	}

	[Fact]
	public void Level3ClimbsEightStaircasesAndAnExtraStepFalls() {
		Begin(3, 2);
		int steps = 0;
		for (int round = 0; round < 8; round++) {
			// A round waits for stairs, climbs one step per stair, then waits until the first
			// stair is destroyed, so it compares equal to null.
			RunUntil(() => GameObject.FindGameObjectsWithTag("stair").Length > 0, 5);
			GameObject[] stairs = GameObject.FindGameObjectsWithTag("stair");
			Climb(stairs.Length);
			steps += stairs.Length;
			RunUntil(() => stairs[0] == null, 5);
		}
		// With the seeded random source the eight rounds hold 60 stairs; 52 * 3 + 8 frames is 164,
		// about 5.47 s.
		Assert.Equal(60, steps);
		AssertHanded(3, 5.4f, 5.55f); // 52 steps of 3 frames, 8 first steps of 1
		Begin(3, 0);
		RunUntil(() => GameObject.FindGameObjectsWithTag("stair").Length > 0, 5);
		// One press more than there are stairs is the extra step that falls.
		Climb(GameObject.FindGameObjectsWithTag("stair").Length + 1);
		RunUntilWarned();
	}

	// Presses each colour's key as many times as its dash stack holds, and the blue one extra times more.
	static void Fill(int extra) {
		GameObject[] dashes = GameObject.FindGameObjectsWithTag("dash");
		for (int i = 0; i < 3; i++) {
			float x = GameObject.Find("DashReference" + i).transform.position.x;
			// A dash belongs to the column whose reference x it shares exactly, e.g. 320 is the
			// second; only the third column, key C, gets the extra presses.
			int count = dashes.Count(dash => dash.transform.position.x == x) + (i == 2 ? extra : 0);
			for (int n = 0; n < count; n++) { Engine.KeyDown(keys[i]); Frames(2); }
		}
	}

	[Fact]
	public void Level4FillsEachDashStackAndAnOvershootWarns() {
		Begin(4, 3);
		for (int round = 0; round < 8; round++) {
			RunUntil(() => GameObject.FindGameObjectsWithTag("dash").Length > 0, 5);
			// The first dash is kept so that its destruction marks the round's end; 63 * 2 + 8
			// frames is 134, about 4.47 s.
			GameObject first = GameObject.FindGameObjectsWithTag("dash")[0];
			Fill(0);
			RunUntil(() => first == null, 5);
		}
		AssertHanded(4, 4.4f, 4.55f); // 63 presses of 2 frames, 8 first presses of 1
		Begin(4, 0);
		RunUntil(() => GameObject.FindGameObjectsWithTag("dash").Length > 0, 5);
		Fill(1);
		RunUntilWarned();
	}

	[Fact]
	public void Level5SlapsExactlyThirtySevenTimesAndFewerOrMoreWarn() {
		// 36 and 38 must each end in WarnScene; 37 comes last, so the handing asserted after the
		// loop is for the right count.
		foreach (int slaps in new[] { 36, 38, 37 }) {
			Begin(5, 0);
			RunUntil(() => GameObject.Find("tk2dUIManager/RedButton").GetComponent<tk2dUIItem>().enabled, 3);
			// Z and C alternate, one press every two frames; 37 slaps take 74 frames and X one
			// more, 75 frames or 2.5 s.
			for (int i = 0; i < slaps; i++) { Engine.KeyDown(i % 2 == 0 ? KeyCode.Z : KeyCode.C); Frames(2); }
			Assert.Equal(slaps.ToString(), Shown("NumberText"));
			// X is pressed only after the shown count has been checked against the slaps.
			Engine.KeyDown(KeyCode.X);
			Frames(1);
			if (slaps != 37) RunUntilWarned();
		}
		AssertHanded(5, 2.45f, 2.55f); // 37 slaps of 2 frames and X
	}
}

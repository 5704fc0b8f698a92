// Levels 18 to 23 (BYDR, BYSW, CCSS, JJJS, YJSKJDW, BRTW): each scene laid out with just what its scripts look
// up, played to its end as a user would (and to the warn where the level has one).
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scenes;

public class Levels18To23Tests : GameTest {

	// What levels 18 to 23 share: the level's camera with its main controller, the three-button row with its controller.
	static GameObject Lay<TMain, TButtons>() where TMain : Component where TButtons : Component {
		Level().AddComponent<TMain>();
		GameObject row = Buttons(3);
		row.AddComponent<TButtons>();
		return row;
	}

	static tk2dSpriteAnimator Animated(string name, float x, float y, GameObject parent = null) {
		GameObject go = Sprite(name, x, y, parent).gameObject;
		go.AddComponent<Animation>();
		return go.AddComponent<tk2dSpriteAnimator>();
	}

	static void Bydr() {
		Lay<BYDRMainController, BYDRButtonController>();
		Timer();
		GameObject racket = Obj("Racket");
		for (int i = 0; i < 3; i++) {
			Animated("FlyAnimatedSprite" + i, 120 + 200 * i, 500);
			Animated("RacketSprite" + i, 120 + 200 * i, 300, racket);
		}
		GameObject bar = Sprite("BlackBar", 0, 200, null).gameObject;
		Sprite("Hand", 0, 250, bar);
		Sprite("Racket", 0, 300, bar);
	}

	static void Bysw() {
		Level().AddComponent<BYSWMainController>();
		Points();
		Button("RedButton", Obj("tk2dUIManager")).gameObject.AddComponent<BYSWButtonController>();
		Obj("DartBatcher", 320, 600, Obj("DialSprite", 320, 600)).AddComponent<tk2dStaticSpriteBatcher>();
		Obj("HoleSprite", 320, 500);
		Engine.Prefab("DartPrefab", Sprite("DartPrefab", 0, 0, null, "20_dart0", "20_dart1", "20_dart2", "20_dart3").gameObject);
	}

	static void Ccss() {
		GameObject row = Lay<CCSSMainController, CCSSButtonController>();
		Timer();
		foreach (Transform button in row.transform) Sprite(button.name.Replace("Button", "Sprite"), 0, 0, button.gameObject);
		GameObject door = Obj("Door"), humen = Obj("Humen");
		Sprite("LeftDoorSprite", 220, 500, door);
		Sprite("RightDoorSprite", 420, 500, door);
		for (int i = 0; i < 3; i++) Sprite("HumenSprite" + i, 120 + 200 * i, 500, humen, "21_humen0", "21_humen1", "21_humen2");
	}

	static void Jjjs() {
		Lay<JJJSMainController, JJJSButtonController>();
		Timer();
		for (int i = 0; i < 3; i++) {
			Animated("KidSprite" + i, 120 + 200 * i, 500);
			Text("OrderText" + i, null, 120 + 200 * i, 650);
		}
	}

	static void Yjskjdw() {
		GameObject row = Lay<YJSKJDWMainController, YJSKJDWButtonController>();
		Timer();
		foreach (Transform button in row.transform) Text("NumberText", button.gameObject);
		GameObject plane = Obj("AirPlaneSprite", 1300, 700), shown = Sprite("ShowAirPlaneSprite", 320, 700, null).gameObject;
		string[] names = { "23_window", "23_animal0", "23_animal1", "23_animal2" };
		for (int i = 0; i < 5; i++) {
			Sprite("AnimalSprite" + i, 1100 + 100 * i, 700, plane, names);
			Sprite("ShowAnimalSprite" + i, 120 + 100 * i, 700, shown, names);
		}
		for (int i = 0; i < 3; i++) Sprite("AnimalButton" + i, 120 + 200 * i, 250, null);
	}

	static void Brtw() {
		Lay<BRTWMainController, BRTWButtonController>();
		Obj("Direction");
		Text("ScoreText", null, 320, 650);
		Sprite("CenterSprite", 320, 500, null).gameObject.AddComponent<Center>();
		Animated("DanceSprite", 320, 300);
		Engine.Prefab("DirectionPrefab", Sprite("DirectionPrefab", 0, 500, null, "24_leftDirection", "24_upDirection", "24_rightDirection").gameObject);
	}

	static void Open(int level, Action layout) {
		string scene = Main.GetSceneName(level);
		layouts[scene] = layout;
		Load(scene);
	}

	static void Key(int index) {
		Engine.KeyDown(keys[index]);
		// Each press is followed by one frame, so the game reads it before the next press.
		Engine.Frame(1f / 30);
	}

	/// <summary>
	/// The row is live while the red button's buttonEnabled is set.
	/// </summary>
	static bool Live() { return GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>().buttonEnabled; }
	static string Clip(string name) { return GameObject.Find(name).GetComponent<tk2dSpriteAnimator>().playingClip; }
	static bool Moving(string name) { return GameObject.Find(name).GetComponent<iTween>() != null; }
	static void Until(string scene) { RunUntil(() => Application.loadedLevelName == scene, 60); }

	static void AssertScore(int level, float low, float high) {
		Until("CalculateScoreScene");
		Assert.Equal(level, Main.currentGameLevel);
		Assert.InRange(Main.currentScore, low, high);
	}

	// The fly that landed shows "flyStop" while its racket is still up.
	static int Landed() {
		// The frame runs in the loop step, so the first check comes before any frame; the search
		// gives up after 5 s.
		for (int frame = 0; frame < 30 * 5; frame++, Engine.Frame(1f / 30))
			for (int i = 0; i < 3; i++)
				if (Clip("FlyAnimatedSprite" + i) == "flyStop" && Clip("Racket/RacketSprite" + i) == "up") return i;
		throw new Exception("no fly landed");
	}

	[Fact]
	public void BydrSlapsTwelveFliesAndWarnsOnAWrongOne() {
		Open(18, Bydr);
		for (int round = 0; round < 12; round++) {
			int fly = Landed();
			Key(fly);
			// y swaps between 0 and -1 from round to round (0 → -1 → 0), so every round differs
			// from the one before.
			Input.acceleration = new Vector3(0, -1 - Input.acceleration.y, 0);
			Engine.Frame(1f / 30);
			Assert.Equal("slap", Clip("Racket/RacketSprite" + fly));
		}
		AssertScore(18, 0.3f, 1f);

		Open(18, Bydr);
		Key((Landed() + 1) % 3);
		Until("WarnScene");
	}

	// Throws a dart (key Z) each time the dial stops: in the windows an even turn count opens (the dial stops on a
	// multiple of 72 degrees), or, if wild, in the short ones too; returns the darts thrown by the end or the warn.
	static int Throw(bool wild) {
		int darts = 0;
		bool turning = false;
		for (int frame = 0; Application.loadedLevelName != "CalculateScoreScene" && GameObject.Find("WarnPrefab(Clone)") == null; frame++) {
			Assert.True(frame < 30 * 120);
			GameObject dial = GameObject.Find("DialSprite");
			// Acts on the first frame after the dial stops. A rounded angle such as 144 is a
			// multiple of 72.
			if (turning && !Moving("DialSprite") && (wild || (int)Math.Round(dial.transform.eulerAngles.z) % 72 == 0)) {
				Engine.KeyDown(KeyCode.Z);
				darts++;
			}
			turning = Moving("DialSprite");
			Engine.Frame(1f / 30);
		}
		return darts;
	}

	[Fact]
	public void ByswScoresADartInEachOpenWindowAndEndsOnAThrowInAShortOne() {
		Open(19, Bysw);
		// Twelve open windows, each scoring one dart.
		Assert.Equal(12, Throw(false));
		AssertScore(19, 12, 12);

		Open(19, Bysw);
		int darts = Throw(true);
		// A wild run ends on its last dart, which does not score, so the score is darts - 1.
		AssertScore(19, darts - 1, darts - 1);
	}

	// Remembers the people while the doors are open, then presses their colours in order (the first one wrong if told).
	static void Doors(bool wrong) {
		int[] people = new int[3];
		// The doors count as open once the left door is left of x 50.
		RunUntil(() => GameObject.Find("Door/LeftDoorSprite").transform.position.x < 50);
		// Character 8 of "21_humenN" is the digit N, and it doubles as the colour index 0 to 2.
		for (int i = 0; i < 3; i++) people[i] = SpriteName("Humen/HumenSprite" + i)[8] - '0';
		// The shift by one, mod 3, gives a colour other than that person's.
		if (wrong) people[0] = (people[0] + 1) % 3;
		RunUntil(Live);
		foreach (int colour in people) Key(colour);
	}

	[Fact]
	public void CcssPressesThePeopleBehindTheDoorsInOrderAndWarnsOnAWrongOne() {
		Open(20, Ccss);
		for (int round = 0; round < 9; round++) Doors(false);
		AssertScore(20, 0.3f, 1.5f);

		Open(20, Ccss);
		Doors(true);
		Until("WarnScene");
	}

	// Watches the kids shown (the order number over each), then presses them in that order (the first one wrong if told).
	static void Kids(bool wrong) {
		List<int> order = new List<int>();
		RunUntil(() => {
			for (int i = 0; i < 3; i++)
				if (GameObject.Find("OrderText" + i).renderer.enabled && Shown("OrderText" + i) == (order.Count + 1).ToString()) order.Add(i);
			return Live();
		});
		if (wrong) order[0] = (order[0] + 1) % 3;
		foreach (int kid in order) Key(kid);
	}

	[Fact]
	public void JjjsRepeatsTheOrderOfTheKidsAndWarnsOnAWrongOne() {
		Open(21, Jjjs);
		for (int round = 0; round < 10; round++) Kids(false);
		AssertScore(21, 1.5f, 3);

		Open(21, Jjjs);
		Kids(true);
		Until("WarnScene");
	}

	// Counts the animals of each kind in the passing plane, then presses each kind's button once per animal (or, if
	// told, once for a kind not on the plane).
	static void Plane(bool wrong) {
		int[] count = new int[3];
		RunUntil(() => Moving("AirPlaneSprite"));
		for (int i = 0; i < 5; i++) {
			string animal = SpriteName("AnimalSprite" + i);
			// Character 9 of "23_animalN" is the kind. Window seats are skipped.
			if (animal.StartsWith("23_animal")) count[animal[9] - '0']++;
		}
		RunUntil(Live);
		// Needs a kind with no animals. If the plane holds all three kinds, the index is -1 and
		// the test throws.
		if (wrong) Key(Array.IndexOf(count, 0));
		else for (int kind = 0; kind < 3; kind++) for (int i = 0; i < count[kind]; i++) Key(kind);
	}

	[Fact]
	public void YjskjdwCountsTheAnimalsInEachPlaneAndWarnsOnAPressTooMany() {
		Open(22, Yjskjdw);
		for (int round = 0; round < 8; round++) Plane(false);
		AssertScore(22, 0.5f, 1.5f);

		Open(22, Yjskjdw);
		Plane(true);
		Until("WarnScene");
	}

	// Presses the direction of each arrow as it reaches the centre, the very first one wrong; adds up the scores shown.
	[Fact]
	public void BrtwScoresEachArrowByHowCloseToTheCentreItIsPressed() {
		Open(23, Brtw);
		string[] directions = { "24_leftDirection", "24_upDirection", "24_rightDirection" };
		float centre = GameObject.Find("CenterSprite").transform.position.x;
		List<Transform> pressed = new List<Transform>();
		int shown = 0;
		for (int frame = 0; Application.loadedLevelName != "CalculateScoreScene"; frame++) {
			Assert.True(frame < 30 * 120);
			foreach (Transform arrow in GameObject.Find("Direction").transform) {
				if (pressed.Contains(arrow)) continue;
				// Only the first unpressed arrow is looked at each frame. It is pressed once it
				// reaches 5 units short of the centre or beyond.
				if (arrow.position.x >= centre - 5) {
					int direction = Array.IndexOf(directions, arrow.GetComponent<tk2dSprite>().spriteName);
					// The very first arrow gets the next direction round, mod 3.
					Key(pressed.Count == 0 ? (direction + 1) % 3 : direction);
					// The wrong press turns its arrow red and adds nothing to shown.
					if (pressed.Count == 0) Assert.Equal(Color.red, arrow.GetComponent<tk2dSprite>().color);
					else shown += int.Parse(Shown("ScoreText"));
					pressed.Add(arrow);
				}
				break;
			}
			Engine.Frame(1f / 30);
		}
		Assert.Equal(87, pressed.Count);
		AssertScore(23, shown, shown);
		// 86 arrows are scored, each 9 to 10, so the total lies between 774 and 860.
		Assert.InRange(shown, 9 * 86, 10 * 86);
	}
}

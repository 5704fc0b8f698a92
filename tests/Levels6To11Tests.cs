// Levels 6 to 11 (WGSQQ, BJYS, WAKY, YSDDP, ZHWZJM, HPBZW): each scene laid out with what its scripts look up,
// played to its end as a user would, then played again into its warn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class Levels6To11Tests : GameTest {
	/// <summary>
	/// Filled by the scene layouts on every load, so a test always reads the objects of the scene
	/// loaded last.
	/// </summary>
	static readonly tk2dSprite[] moles = new tk2dSprite[3];
	static readonly GameObject[] pots = new GameObject[3];
	static GameObject meanGear, colorGear;
	/// <summary>
	/// The score Play last read off the screen. It outlives the level's scene, so it can be
	/// compared with the score the game kept.
	/// </summary>
	static float shown;

	// A level's scene: the camera with its main controller, captions and pause prefabs, the points or the timer, the
	// button row with the level's button script (and a sprite on each button, where the level has them), its own parts.
	static void Register<T>(int level, Func<Component> counter, int buttons, Type buttonScript, Action<T> own,
			params string[] buttonSprites) where T : MonoBehaviour {
		// Keyed by the name the game itself gives the level's scene, so loading that scene lays
		// out this.
		layouts[new MainController().GetSceneName(level)] = () => {
			T main = Level().AddComponent<T>();
			// A null counter lays out neither points nor a timer.
			if (counter != null) counter();
			GameObject manager = Buttons(buttons);
			manager.AddComponent(buttonScript);
			if (buttonSprites.Length > 0)
				foreach (Transform button in manager.transform) Sprite(button.name.Replace("Button", "Sprite"), 0, 0, button.gameObject, buttonSprites);
			own(main);
		};
	}

	static Levels6To11Tests() {
		Register<WGSQQMainController>(6, Timer, 3, typeof(WGSQQButtonController), main => {
			string[] balloons = Enumerable.Range(0, 5).Select(n => "07_balloon" + n).ToArray();
			// Eleven balloons, from x 40 to 40 + 56 × 10 = 600.
			for (int i = 0; i < 11; i++) Sprite("balloonSprite" + i, 40 + 56 * i, 500, null, balloons);
			GameObject bad = Obj("BadBalloon");
			bad.AddComponent<tk2dSpriteAnimator>();
			bad.AddComponent<WGSQQBadController>();
			main.badBalloonPrefab = Engine.Prefab("BadBalloon", bad);
			GameObject shoot = Sprite("ShootSprite", 320, 500, null).gameObject;
			shoot.tag = "shoot";
			main.shootSpritePrefab = Engine.Prefab("ShootSprite", shoot);
		});
		Register<BJYSMainController>(7, Points, 3, typeof(BJYSButtonController), main => {
			for (int i = 0; i < 3; i++) {
				moles[i] = Sprite("MoleSprite" + i, 120 + 200 * i, 400, null, "08_mole0", "08_mole3");
				moles[i].gameObject.AddComponent<tk2dSpriteAnimator>();
				Sprite("HammerSprite" + i, 120 + 200 * i, 650, null);
			}
		});
		Register<WAKYMainController>(8, null, 3, typeof(WAKYButtonController), main => {
			for (int i = 0; i < 3; i++) {
				main.fireObjectArray[i] = Sprite("Fire" + i, 120 + 200 * i, 500, null).gameObject;
				Sprite("Spark", 120 + 200 * i, 550, main.fireObjectArray[i]);
				main.duckSpriteArray[i] = Sprite("Duck" + i, 120 + 200 * i, 400, null, "09_duck2");
				GameObject time = Sprite("TimeSprite" + i, 120 + 200 * i, 900, null).gameObject;
				WAKYTimeController timer = time.AddComponent<WAKYTimeController>();
				timer.secondText = Text("Second", time);
				timer.milliSecondText = Text("Millisecond", time);
			}
		}, "09_onButton", "09_offButton");
		Register<YSDDPMainController>(9, Timer, 2, typeof(YSDDPButtonController), main => {
			main.meanGearObject = meanGear = Obj("MeanGear", 160, 500);
			main.colorGearObject = colorGear = Obj("ColorGear", 480, 500);
			main.hintSprite = Sprite("HintSprite", 320, 700, null, "10_rightHint");
		});
		string[] shapes = "square circle triangle house ice copper questionMark".Split(' ').Select(s => "11_" + s).ToArray();
		Register<ZHWZJMMainController>(10, Timer, 3, typeof(ZHWZJMButtonContorller), main => {
			GameObject hint = Obj("HintAnimation");
			hint.AddComponent<HintController>();
			foreach (string name in new[] { "FirstGameObject", "SecondGameObject", "ThirdGameObject" }) Obj(name, 320, 600, hint);
			GameObject all = Obj("AllGraph", 320, 500);
			foreach (string name in new[] { "LeftGraphSprite", "RightGraphSprite", "ResultGraphSprite" }) Sprite(name, 320, 500, all, shapes);
			Sprite("AddMarkSprite", 220, 500, all);
			Sprite("EqualMarkSprite", 420, 500, all);
		}, shapes);
		Register<HPBZWMainController>(11, Points, 3, typeof(HPBZWButtonController), main => {
			GameObject title = Sprite("TitleLevelPrefab", 0, 0, null, "perfect", "great", "good", "okay").gameObject;
			title.AddComponent<TitleLevelControlelr>().scoreText = Text("ScoreText", title);
			main.TitleLevelPrefab = Engine.Prefab("TitleLevelPrefab", title);
			main.lineObject = Obj("Line", 320, 200);
			GameObject roap = Obj("Roap");
			for (int i = 0; i < 3; i++) {
				main.faceSpriteArray[i] = Sprite("Face" + i, 120 + 200 * i, 100, null, "12_face0", "12_face1", "12_face2");
				// Pots start at y 1100, above the line at y 200. The catch test measures their
				// height over that line.
				main.flowerpotArray[i] = pots[i] = Sprite("Flowerpot" + i, 120 + 200 * i, 1100, null).gameObject;
				main.whiteSlipArray[i] = Sprite("WhiteSlip" + i, 120 + 200 * i, 200, null);
				Obj("roapSprite" + i, 120 + 200 * i, 1420, roap);
			}
		});
	}

	// Loads the level's scene and runs it until the game loads another, the player reading the screen and pressing keys
	// after each frame; keeps the score shown last (points, or the timer's seconds).
	static void Play(int level, Action player) {
		Load(Main.GetSceneName(level));
		string scene = Application.loadedLevelName;
		RunUntil(() => {
			if (Application.loadedLevelName != scene) return true;
			// A null points text reads as 0. Seconds and hundredths add up: "3" and "45" give
			// 3.45.
			if (GameObject.Find("NumberTextMesh") != null) shown = int.Parse(Shown("NumberTextMesh") ?? "0");
			else if (GameObject.Find("SecondTextMesh") != null) shown = int.Parse(Shown("SecondTextMesh")) + int.Parse(Shown("MillisecondTextMesh")) / 100f;
			player();
			return false;
		}, 120);
	}

	static void AssertScored(int level, float low, float high) {
		Assert.Equal("CalculateScoreScene", Application.loadedLevelName);
		Assert.Equal(level, Main.currentGameLevel);
		Assert.InRange(Main.currentScore, low, high);
	}

	static void AssertWarned(int level, Action player) {
		Play(level, player);
		Assert.Equal("WarnScene", Application.loadedLevelName);
	}

	// Nine right answers, each a frame or two after the question shows, timed on screen; then a wrong one warns.
	static void PlayAnswers(int level, Action<bool> answer) {
		Play(level, () => answer(true));
		// The kept score must match the one shown to a hundredth, the finest step the timer shows.
		AssertScored(level, shown, shown + 0.01f);
		// 9/30 s = 0.3 s is nine answers at 1/30 s each. Over 1 s means the answers came slowly.
		Assert.InRange(shown, 9 / 30f, 1);
		AssertWarned(level, () => answer(false));
	}

	static bool Visible(string name) { return GameObject.Find(name).renderer.enabled; }

	[Fact]
	public void WGSQQ_ShootsEveryBalloonShown_OneShotMoreWarns() {
		Func<bool> balloons = () => Enumerable.Range(0, 11).Any(i => Visible("balloonSprite" + i));
		Play(6, () => { if (balloons()) Engine.KeyDown(KeyCode.Z); });
		AssertScored(6, shown, shown + 0.01f);
		Assert.InRange(shown, 2.5f, 4); // 82 balloons, one shot a frame
		bool shot = false; // shoots on, once the first balloons show, past the last one
		AssertWarned(6, () => { if (balloons()) shot = true; if (shot) Engine.KeyDown(KeyCode.X); });
	}

	[Fact]
	public void BJYS_HitsEveryGoodMole_ABadOneWarns() {
		bool[] hit = new bool[3];
		Action<string> player = mole => {
			for (int i = 0; i < 3; i++) {
				// A mole below 590 counts as gone down, so each rise is hit at most once.
				if (moles[i].transform.position.y < 590) hit[i] = false;
				else if (!hit[i] && moles[i].spriteName == mole) { hit[i] = true; Engine.KeyDown(keys[i]); }
			}
		};
		Play(7, () => player("08_mole0"));
		AssertScored(7, 18, 18);
		Assert.Equal(18, shown);
		AssertWarned(7, () => player("08_mole3"));
	}

	[Fact]
	public void WAKY_SwitchesEachFuseOffLate_ATimerAtZeroWarns() {
		float left = 0;
		Play(8, () => {
			for (int i = 0; i < 3; i++) {
				string ms = Shown("TimeSprite" + i + "/Millisecond");
				// Switches a fire off only in its last fifth of a second, adding the time it had
				// left to the sum.
				if (Visible("Fire" + i) && Shown("TimeSprite" + i + "/Second") == "00" && int.Parse(ms) < 20) {
					left += int.Parse(ms) / 100f;
					Engine.KeyDown(keys[i]);
				}
			}
		});
		// The kept score is that sum over 12: with 1.2 s left in all, it is 0.1.
		AssertScored(8, left / 12 - 0.001f, left / 12 + 0.001f);
		Assert.InRange(left / 12, 0.01f, 0.2f);
		AssertWarned(8, () => { });
		Load(Main.GetSceneName(8)); // a timer counts game time at any frame rate
		Run(2.5f);
		Func<float> count = () => int.Parse(Shown("TimeSprite0/Second")) + int.Parse(Shown("TimeSprite0/Millisecond")) / 100f;
		float before = count();
		// 120 frames of 1/120 s make one second of game time, so the count drops by 1, to one
		// decimal.
		for (int i = 0; i < 120; i++) Engine.Frame(1f / 120);
		Assert.Equal(before - 1, count(), 1);
	}

	static readonly string[] words = { "blue", "yellow", "red" }, colours = { "red", "yellow", "blue" };

	// Once both gears stand still: the word on the left gear, the colour on the right; Z for the same, X for different.
	static void Answer(bool right) {
		// A gear with an iTween is still turning. Answer only once both gears stand still.
		if (meanGear.GetComponent<iTween>() != null || colorGear.GetComponent<iTween>() != null) return;
		// Angles come in 60° steps. The left gear at 120° reads words[2], "red"; the right gear at
		// 300° reads colours[(360 − 300) / 60] = colours[1], "yellow".
		string word = words[(int)Math.Round(meanGear.transform.eulerAngles.z / 60) % 6];
		string colour = colours[(int)Math.Round((360 - colorGear.transform.eulerAngles.z) / 60) % 6];
		// With right true, Z means same and X means different; with right false the keys swap.
		Engine.KeyDown((word == colour) == right ? KeyCode.Z : KeyCode.X);
	}

	[Fact]
	public void YSDDP_TellsSameOrDifferent_AWrongAnswerWarns() {
		PlayAnswers(9, Answer);
	}

	/// <summary>
	/// Left, right and result shapes; each sum is listed in both orders.
	/// </summary>
	static readonly string[][] equations = "square circle copper,circle square copper,circle triangle ice,triangle circle ice,square triangle house,triangle square house"
		.Split(',').Select(e => e.Split(' ').Select(s => "11_" + s).ToArray()).ToArray();

	// Once the buttons show shapes: the equation with the question mark, as learnt, and the button with its missing shape.
	static void Pick(bool right) {
		if (!Visible("ButtonManager/RedButton/RedSprite")) return;
		string[] shapes = { SpriteName("LeftGraphSprite"), SpriteName("RightGraphSprite"), SpriteName("ResultGraphSprite") };
		int q = Array.IndexOf(shapes, "11_questionMark");
		if (q < 0) return;
		// The two known shapes pick the equation. First throws if none fits.
		string[] equation = equations.First(e => Enumerable.Range(0, 3).All(i => i == q || e[i] == shapes[i]));
		string[] buttons = { "Red", "Yellow", "Blue" };
		// At most one press per frame: the matching button when right, else the first button that
		// does not match.
		for (int i = 0; i < 3; i++)
			if ((SpriteName("ButtonManager/" + buttons[i] + "Button/" + buttons[i] + "Sprite") == equation[q]) == right) { Engine.KeyDown(keys[i]); return; }
	}

	[Fact]
	public void ZHWZJM_PicksTheMissingShape_AWrongPickWarns() {
		PlayAnswers(10, Pick);
	}

	[Fact]
	public void HPBZW_CatchesEveryPotNearTheLine_APotThatLandsWarns() {
		// The first catch high above the line (6 points), the second nearer (8), the other 17 close to it (10 each).
		int caught = 0;
		// A set keeps each caption once. Sorted as strings, "10 perfect" comes before "6 good".
		SortedSet<string> titles = new SortedSet<string>();
		Play(11, () => {
			GameObject title = GameObject.Find("TitleLevelPrefab(Clone)");
			if (title != null) titles.Add(title.GetComponent<TitleLevelControlelr>().scoreText.shownText + " " + title.GetComponent<tk2dSprite>().spriteName);
			// Catch heights over the line: under 150 for the first pot, under 75 for the second,
			// under 40 after that.
			for (int i = 0; i < 3; i++)
				if (pots[i].renderer.enabled && pots[i].transform.position.y - 200 < (caught == 0 ? 150 : caught == 1 ? 75 : 40)) {
					caught++;
					Engine.KeyDown(keys[i]);
				}
		});
		// 6 + 8 + 17 × 10 = 184.
		AssertScored(11, 184, 184);
		Assert.Equal(184, shown);
		Assert.Equal("10 perfect,6 good,8 great", string.Join(",", titles));
		AssertWarned(11, () => { });
	}
}

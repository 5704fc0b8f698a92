// Levels 12 to 17 (SWDZZ, BYJFZ, FKJLJ, FKJNN, EKTS, LSZTWBP): each scene laid out with just what its scripts
// look up, played as a user would, to the score count and, where the level has one, to the warn screen.
using System;
using UnityEngine;
using Xunit;

public class Levels12To17Tests : GameTest {
	int captions;

	// Lays out the level's scene under its name and plays it, the player acting before every frame, until the game
	// loads another scene. Counts the round captions seen; returns what the timer or the points counter last showed.
	string Play(int level, Action layout, Action player, float seconds = 60) {
		string scene = Main.GetSceneName(level), shown = null;
		// Each call sets the layout again, so a second Play of the same level starts from a fresh
		// layout.
		Scenes.layouts[scene] = layout;
		Load(scene);
		Engine.Frame(1f / 30);
		bool caption = false;
		captions = 0;
		RunUntil(() => {
			// Stops as soon as another scene is loaded. The player never acts in it, and shown
			// keeps the last value from the level.
			if (Application.loadedLevelName != scene) return true;
			// The != spots a change in whether the caption is present. The assignment flips
			// caption, and only a change to present is counted.
			if (GameObject.Find("LevelPrefab(Clone)") != null != caption && (caption = !caption)) captions++;
			player();
			// For example "5" and "43" give "5.43", which AssertEnd parses.
			if (GameObject.Find("SecondTextMesh") != null) shown = Shown("SecondTextMesh") + "." + Shown("MillisecondTextMesh");
			else if (GameObject.Find("NumberTextMesh") != null) shown = Shown("NumberTextMesh");
			return false;
		}, seconds);
		return shown;
	}

	// The level handed its number and the score it showed to MainController, then loaded the score count.
	void AssertEnd(int level, string shown, int rounds) {
		Assert.Equal("CalculateScoreScene", Application.loadedLevelName);
		Assert.Equal(level, Main.currentGameLevel);
		Assert.Equal(float.Parse(shown), Main.currentScore, 0.01);
		Assert.Equal(rounds, captions);
	}

	// Presses Z, X, C where the sought thing shows; a wrong player presses the others, when there are any.
	static void PressKeys(bool[] sought, bool wrong) {
		bool others = Array.IndexOf(sought, false) >= 0;
		// Right: presses exactly the sought keys. Wrong: presses the others instead, so sought
		// {true, false, true} presses X only. If all are sought, it presses them all anyway.
		for (int i = 0; i < 3; i++) if (sought[i] != (wrong && others)) Engine.KeyDown(keys[i]);
	}

	static readonly string[] animals = { "CatSprite", "DogSprite", "RabbitSprite" };

	static void Swdzz() {
		Scenes.Level().AddComponent<SWDZZMainController>();
		Scenes.Timer();
		Scenes.Buttons(3).AddComponent<SWDZZButtonController>();
		GameObject herd = Scenes.Obj("Animals", 320, 500);
		foreach (string animal in animals) {
			Scenes.Obj(animal, 320, 500, herd).AddComponent<Renderer>();
			Scenes.Obj(animal.Replace("Sprite", "BingoSprite"), 320, 300).AddComponent<Renderer>().enabled = false;
		}
		Scenes.Obj("LeftBoxSprite", 100, 500).AddComponent<Renderer>();
		Scenes.Obj("RightBoxSprite", 540, 500).AddComponent<Renderer>();
	}

	static bool[] AnimalsShown() {
		// Looked up under the herd ("Animals/CatSprite"), because the BingoSprite copies share the
		// name stem.
		return Array.ConvertAll(animals, a => GameObject.Find("Animals/" + a).renderer.enabled);
	}

	[Fact]
	public void Level12PressTheAnimalsThatRunPast() {
		AssertEnd(12, Play(12, Swdzz, () => PressKeys(AnimalsShown(), false)), 11);
		Play(12, Swdzz, () => PressKeys(AnimalsShown(), true));
		Assert.Equal("WarnScene", Application.loadedLevelName);
	}

	static void Byjfz() {
		Scenes.Level().AddComponent<BYJFZMainController>();
		Scenes.Timer();
		Scenes.Obj("BoySprite", 320, 300);
		Scenes.Obj("RotateObject", 320, 400);
		Scenes.Obj("SoapSprite", 320, 600);
	}

	[Fact]
	public void Level13TiltToKeepTheSoapUp() {
		// Tilts against the soap's lean until 6 s of game time, then lets it fall.
		string time = Play(13, Byjfz, () => {
			float lean = GameObject.Find("SoapSprite").transform.eulerAngles.z;
			// Maps 0 to 360 onto -180 to 180; for example 350 becomes -10, which gives an
			// acceleration of -1.
			if (lean > 180) lean -= 360;
			// The tilt is clamped to -1 to 1. From 6 s on it is zero, so the soap falls and the
			// score lands between 4.4 and 6.5.
			Input.acceleration = new Vector3(Time.time < 6 ? Math.Max(-1, Math.Min(1, lean / 10)) : 0, 0, 0);
		});
		AssertEnd(13, time, 0);
		Assert.InRange(Main.currentScore, 4.4f, 6.5f);
	}

	static readonly string[] rubbish = { "15_bottle", "15_fish", "15_banana" };

	static void Fkjlj() {
		Scenes.Level().AddComponent<FKJLJMainController>();
		Scenes.Timer();
		Scenes.Buttons(3).AddComponent<FKJLJButtonController>();
		Scenes.Obj("PlankSprite", 320, 400);
		Scenes.Obj("WaveSprite", 320, 300).AddComponent<tk2dSpriteAnimator>();
		GameObject boy = Scenes.Obj("BoySprite", 320, 500);
		boy.AddComponent<Renderer>();
		boy.AddComponent<tk2dSpriteAnimator>();
		Scenes.Obj("TrashSprite");
		Scenes.Obj("Background", 320, 480);
		GameObject plank = Scenes.Obj("PlankPrefab", 320, 400);
		plank.AddComponent<tk2dSpriteAnimator>();
		// The rubbish is a child of the plank, so every plank cloned from the prefab carries a
		// rubbish sprite that names its column.
		Scenes.Sprite("RubbishSprite", 320, 400, plank, rubbish);
		Engine.Prefab("PlankPrefab", plank);
	}

	[Fact]
	public void Level14JumpFromPlankToPlank() {
		// The next plank is the highest one below the boy; its rubbish tells its column. The player first presses
		// a wrong column until the boy drops in the water, then the right ones.
		bool splashed = false;
		string time = Play(14, Fkjlj, () => {
			GameObject boy = GameObject.Find("BoySprite");
			splashed |= !boy.renderer.enabled;
			Transform next = null;
			foreach (Transform plank in GameObject.Find("Background").transform)
				if (plank.position.y < boy.transform.position.y && (next == null || plank.position.y > next.position.y)) next = plank;
			if (next == null) return;
			int column = Array.IndexOf(rubbish, next.GetChild(0).GetComponent<tk2dSprite>().spriteName);
			PressKeys(new[] { column == 0, column == 1, column == 2 }, !splashed);
		});
		Assert.True(splashed);
		AssertEnd(14, time, 0);
	}

	static void Fkjnn() {
		Scenes.Level().AddComponent<FKJNNMainController>();
		Scenes.Points();
		GameObject manager = Scenes.Obj("tk2dUIManager");
		Scenes.Button("RedButton", manager, "button_red");
		Scenes.Button("BlueButton", manager, "button_blue");
		manager.AddComponent<FKJNNButtonController>();
		Scenes.Sprite("LeftMilkingSprite", 200, 500, null, "16_leftMilking0", "16_leftMilking1");
		Scenes.Sprite("RightMilkingSprite", 440, 500, null, "16_rightMilking0", "16_rightMilking1");
		Scenes.Obj("LeftMilkSprite").AddComponent<Renderer>();
		Scenes.Obj("RightMilkSprite").AddComponent<Renderer>();
		Scenes.Text("TimeText");
	}

	[Fact]
	public void Level15AlternateTheTwoButtonsFor7Seconds() {
		// Once a frame, the white (enabled) button: pressed on screen and by its key, in turn.
		int frame = 0;
		string points = Play(15, Fkjnn, () => {
			// A green of 1 on the red button's sprite means red is the enabled one; otherwise blue
			// is pressed.
			bool red = GameObject.Find("tk2dUIManager/RedButton/Sprite").GetComponent<tk2dSlicedSprite>().color.g == 1;
			if (frame++ % 2 == 0) Press(red ? "tk2dUIManager/RedButton" : "tk2dUIManager/BlueButton");
			else Engine.KeyDown(red ? KeyCode.Z : KeyCode.X);
		});
		AssertEnd(15, points, 0);
		Assert.InRange(Main.currentScore, 200, 215);
	}

	static void Ekts() {
		Scenes.Level().AddComponent<EKTSMainController>();
		Scenes.Buttons(2).AddComponent<EKTSButtonController>();
		Scenes.Text("ScoreText").gameObject.AddComponent<EKTSTextController>();
		Scenes.Obj("Feather").AddComponent<Animation>();
		GameObject cayman = Scenes.Obj("Cayman", 320, 500);
		GameObject bird = Scenes.Obj("BirdSprite", 320, 600, cayman);
		bird.AddComponent<Renderer>();
		bird.AddComponent<Animation>();
		Scenes.Obj("CaymanSprite1", 320, 500, cayman);
		Scenes.Obj("RotatePosition", 250, 450);
		GameObject strength = Scenes.Obj("Strength", 40, 400);
		Scenes.Obj("StrengthPointer", 40, 100, strength);
		tk2dSprite red = Scenes.Sprite("StrengthRed", 40, 400, strength);
		// The red zone is 500 high, so at scale 1 its lower half is 250.
		red.size = new Vector3(40, 500, 0);
		Scenes.Obj("RedEdge", 40, 400, red.gameObject).AddComponent<Renderer>();
	}

	[Fact]
	public void Level16StopThePointerInTheRedZone() {
		// Z while the rising pointer is in the lower half of the red zone: it is still inside when the game reads it.
		string scores = "";
		bool seen = false;
		Play(16, Ekts, () => {
			tk2dSprite red = GameObject.Find("Strength/StrengthRed").GetComponent<tk2dSprite>();
			float below = red.transform.position.y - GameObject.Find("Strength/StrengthPointer").transform.position.y;
			if (below > 0 && below <= red.GetBounds().size.y / 2) Engine.KeyDown(KeyCode.Z);
			tk2dTextMesh score = GameObject.Find("ScoreText").GetComponent<tk2dTextMesh>();
			// Adds the score once each time the text turns visible, not on every frame that it
			// stays shown.
			if (score.renderer.enabled != seen && (seen = !seen)) scores += score.shownText + " ";
		});
		Assert.Equal("100 100 100 100 100 100 ", scores);
		AssertEnd(16, "600", 6);
		// With no press at all, the level ends on the warn screen.
		Play(16, Ekts, () => { });
		Assert.Equal("WarnScene", Application.loadedLevelName);
	}

	static void Lsztwbp() {
		Scenes.Level().AddComponent<LSZTWBPMainController>();
		Scenes.Timer();
		GameObject buttons = Scenes.Buttons(3);
		foreach (string color in new[] { "Red", "Yellow", "Blue" })
			Scenes.Sprite(color + "Sprite", 0, 0, GameObject.Find("ButtonManager/" + color + "Button"), "18_cellphone", "18_book");
		buttons.AddComponent<LSZTWBPButtonController>();
		Scenes.Obj("Teacher").AddComponent<Animation>();
		for (int i = 0; i < 3; i++) Scenes.Sprite("TeacherSprite" + i, 120 + 200 * i, 600, null, "18_teacher0", "18_teacher1", "18_teacher2");
	}

	static bool[] StrictTeachers() {
		// A teacher showing 18_teacher1 counts as strict.
		return Array.ConvertAll(new[] { 0, 1, 2 }, i => SpriteName("TeacherSprite" + i) == "18_teacher1");
	}

	[Fact]
	public void Level17PressTheStrictTeachers() {
		AssertEnd(17, Play(17, Lsztwbp, () => PressKeys(StrictTeachers(), false)), 9);
		Play(17, Lsztwbp, () => PressKeys(StrictTeachers(), true));
		Assert.Equal("WarnScene", Application.loadedLevelName);
	}
}

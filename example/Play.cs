// The start: plays level 0 as a user would, doing Unity's part (laying out each scene the game loads, running frames)
// and printing what each screen shows. Usage: dotnet run --project example -- [presses a second, 0 = never]
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Play {
	/// <summary>
	/// Gives null when no live object has that name, so a line printed for a missing text shows
	/// nothing in that place.
	/// </summary>
	static string Shown(string name) {
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<tk2dTextMesh>().shownText;
	}

	public static int Main(string[] args) {
		// Presses per second. The default is 5, and 0 turns pressing off through the rate > 0 test
		// below.
		float rate = args.Length > 0 ? float.Parse(args[0]) : 5;
		string data = Path.Combine(Path.GetTempPath(), "program-example");
		// Deletes the data folder so that files left by an earlier run do not carry into this one.
		if (Directory.Exists(data)) Directory.Delete(data, true);
		Scenes.Start(data);
		MainController.GetInstance().currentGameLevel = 0; // as the level list does when the first level is picked
		Application.LoadLevel("GameNameScene");
		const float step = 1f / 30;
		string scene = "", points = null, grade = null, score = null;
		float entered = 0, nextPress = 0;
		// Runs at most 30 * 120 = 3600 frames of 1/30 s each, which is two minutes of game time.
		// If neither end screen is reached, Main returns 1.
		for (int frame = 0; frame < 30 * 120; frame++) {
			Engine.Frame(step);
			// A scene change takes up the whole frame. On leaving CalculateScoreScene, it prints
			// the score and grade gathered while that scene was shown.
			if (Application.loadedLevelName != scene) {
				if (scene == "CalculateScoreScene") Console.WriteLine("  score " + score + ", grade " + grade + ", coins " + PlayerPrefsController.Instance.gameGold);
				scene = Application.loadedLevelName;
				entered = Time.time;
				Console.WriteLine("== " + scene);
				// The first key press falls 1.5 s after the level appears.
				if (scene == "01_qbdjhScene") nextPress = Time.time + 1.5f;
				continue;
			}
			float since = Time.time - entered;
			// Waits one second, then calls the title steps and the jump directly instead of
			// waiting for the animation.
			if (scene == "GameNameScene" && since >= 1) {
				Console.WriteLine("  level " + Shown("CurrentText") + ": " + Shown("FirstText") + " / " + Shown("SecondText") + " / " + Shown("ThirdText"));
				NameAnimation name = GameObject.Find("NameAnimation").GetComponent<NameAnimation>();
				name.PlayDropTitle01(); name.PlayDropTitle02(); name.PlayDropTitle03();
				name.JumpToIntroduceScene();
			} else if (scene == "GameIntroduceScene" && since >= 1) {
				Console.WriteLine("  " + Shown("IntroduceText"));
				Console.WriteLine("  goals s a b c d e: " + string.Join(" ", new[] { "SText", "AText", "BText", "CText", "DText", "EText" }.Select(Shown)));
				Console.WriteLine("  pressed Play");
				Engine.Press(GameObject.Find("PlayButton").GetComponent<tk2dUIItem>());
			} else if (scene == "01_qbdjhScene") {
				// Clicks the centre of the 640 x 960 screen to close the hint.
				if (GameObject.Find("FingerHintPrefab(Clone)") != null) { Console.WriteLine("  hint clicked away"); Engine.Click(new Vector3(320, 480, 0)); }
				// Takes the index of the first thief whose renderer is on. FirstOrDefault gives 0
				// both when thief 0 is shown and when none is. For example, thief 2 shown maps to
				// KeyCode.C.
				int shown = Enumerable.Range(0, 3).FirstOrDefault(i => GameObject.Find("ThiefSprite" + i).renderer.enabled);
				if (rate > 0 && Time.time >= nextPress) {
					Engine.KeyDown(new[] { KeyCode.Z, KeyCode.X, KeyCode.C }[shown]);
					// Counts the next press from the last due time, not from now. With a rate of
					// 5, presses fall due at 1.5, 1.7, 1.9 s and so on after entry.
					nextPress += 1 / rate;
				}
				// Prints only when the points text changes, and stores the new text in points.
				if (Shown("NumberTextMesh") != points) Console.WriteLine("  points " + (points = Shown("NumberTextMesh")) + ", time " + Shown("TimeText"));
			} else if (scene == "CalculateScoreScene") {
				score = Shown("ScoreText");
				string shownGrade = GameObject.Find("GradeSprite").GetComponent<tk2dSprite>().spriteName;
				// Index 6 of a name such as "score_3" is its digit. '3' - '0' = 3, which picks
				// "sabcdef"[3] = "c". While spriteName is null, the grade read earlier is kept.
				if (shownGrade != null) grade = "sabcdef"[shownGrade[6] - '0'].ToString();
			} else if (scene == "ShowSocreScene" && since >= 0.5f) {
				Console.WriteLine("  world " + Shown("WorldScoreText") + " " + Shown("UnitText0") + ", best " + Shown("BestScoreText") + " " + Shown("UnitText1"));
				// Returns 0 on either end screen, after half a second, which gives its texts time
				// to settle.
				return 0;
			} else if (scene == "FailScene" && since >= 0.5f) {
				Console.WriteLine("  score " + Shown("ScoreText") + ", goal " + Shown("GoalText"));
				return 0;
			}
		}
		return 1;
	}
}

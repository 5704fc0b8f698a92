/*
 * Registers two extra scene layouts in the static constructor, then has each test set shared game
 * state (current level, score, platform), load a scene, drive it with clicks, presses, the back
 * key and passing time, and check shown text, sprite names, the scene that follows, and saved
 * data. Main's static fields, PlayerPrefsController.Instance, Time.timeScale and
 * AndroidJavaObject.calls are shared, so a test's later steps depend on its earlier ones. Count
 * polls the score count scene until it gives way to the next scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

// The scenes around a level: name, introduction, score count, score board, fail, warn, key use, round captions.
public class SceneTests : GameTest {
	static SceneTests() {
		// A camera and a WarnFailController wired to its retry and list buttons and its text, so
		// the warn screen can be loaded on its own.
		layouts["WarnScene"] = () => {
			Camera();
			WarnFailController warn = Obj("WarnFailController").AddComponent<WarnFailController>();
			warn.retryButton = Button("RetryButton");
			warn.listButton = Button("ListButton");
			warn.warnText = Text("WarnText");
		};
		// A level's shared parts, and the title caption that a level instantiates over a scored item.
		layouts["CaptionScene"] = () => {
			Level();
			// The sprite carries the four caption names as frames, so InitLevelAndScore can switch
			// to one of them by name.
			tk2dSprite title = Sprite("TitleLevelPrefab", 0, 0, null, "okay", "good", "great", "perfect");
			title.gameObject.AddComponent<TitleLevelControlelr>().scoreText = Text("ScoreText", title.gameObject);
			// Registering it under this name is what lets Resources.Load("TitleLevelPrefab") find
			// it in RoundCaptionsShowAndGo.
			Engine.Prefab("TitleLevelPrefab", title.gameObject);
		};
	}

	static string Scene { get { return Application.loadedLevelName; } }
	/// <summary>
	/// Looked up by name on each use, so it finds the controller of whichever scene is loaded now.
	/// </summary>
	static CaptionController Captions { get { return GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>(); } }

	[Fact]
	public void NameShowsTheLevelAndClicksSpeedItUp() {
		// CurrentText shows the index plus one, so level 4 reads "5".
		Main.currentGameLevel = 4;
		Load("GameNameScene");
		Assert.Equal("5 Press the Colours", Shown("CurrentText") + " " + Shown("FirstText") + " " + Shown("SecondText") + " " + Shown("ThirdText"));
		for (int i = 0; i < 3; i++) { Engine.Click(new Vector3(320, 480, 0)); Frames(1); }
		Assert.Equal(3, Time.timeScale);
		// Leaving for the introduction puts the time scale back to 1, so the next scene does not
		// run sped up.
		GameObject.Find("NameAnimation").GetComponent<NameAnimation>().JumpToIntroduceScene(); // as its clip does
		Frames(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("GameIntroduceScene", Scene);
	}

	[Fact]
	public void IntroductionShowsRulesGoalsAndBestGrade() {
		Main.currentGameLevel = 1;
		// For level 1 a lower time is better: 9.5 is above the A goal of 8.00 and within the B
		// goal of 10.00, so the pointer sits over BText.
		Main.SetCurrentScore(9.5f); // grade b
		Load("GameIntroduceScene");
		Run(1);
		Assert.Equal("Count the moles that pop up and press the button with that number.", Shown("IntroduceText"));
		Assert.Equal("6.50 8.00 10.00 12.50 15.00 18.00", string.Join(" ", new[] { "SText", "AText", "BText", "CText", "DText", "EText" }.Select(Shown)));
		Assert.Equal(GameObject.Find("BText").transform.position.x, GameObject.Find("Pointer").transform.position.x);
		Press("PlayButton");
		Assert.Equal("02_ssmrzScene", Scene);
	}

	// Runs the score count of a play to the next scene; gives the grade shown, "high" for a record, and that scene.
	static string Count(int level, float score) {
		Main.currentGameLevel = level;
		Main.SetCurrentScore(score);
		Load("CalculateScoreScene");
		// If the scene changes before the first poll, grade stays null and the result starts with
		// only a space.
		string grade = null, high = "";
		// Returning true ends the wait; grade is overwritten on each poll, so it holds the last
		// sprite shown before the scene changed.
		RunUntil(() => {
			if (Scene != "CalculateScoreScene") return true;
			grade = SpriteName("GradeSprite");
			if (GameObject.Find("HighScorePrefab(Clone)") != null) high = " high";
			return false;
		});
		return grade + high + " " + Scene;
	}

	[Fact]
	public void ScoreCountGradesUnlocksPaysAndReports() {
		// On Android the finish and fail reports are recorded in AndroidJavaObject.calls, which
		// the last assert checks.
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("score_0 high ShowSocreScene", Count(0, 42)); // points, s
		Assert.Equal(64, PlayerPrefsController.Instance.gameGold);
		Assert.Equal("score_2 high ShowSocreScene", Count(2, 40)); // seconds, higher is better, b
		// A stored best of 7 for level 1 means that 9.5, though graded b, is no record.
		Main.currentGameLevel = 1;
		Main.SetCurrentScore(7);
		Assert.Equal("score_2 ShowSocreScene", Count(1, 9.5f)); // seconds, lower is better, b, no record
		// A score of 30 misses level 3's goal and leads to the fail screen; the gold stays at 64.
		Assert.Equal("score_6 FailScene", Count(3, 30));
		Assert.Equal(64, PlayerPrefsController.Instance.gameGold);
		// Passing levels 0, 2 and 1 unlocks levels 1, 3 and 2; level 3 failed, so level 4 stays
		// locked.
		Assert.Equal(new[] { true, true, true, true, false }, Main.gamedata.Take(5).Select(d => d.unlock));
		// Reports number levels from one, in the order played: level 0 is finishLevel(1), and the
		// failed level 3 is failLevel(4).
		Assert.Equal(new[] { "finishLevel(1)", "finishLevel(3)", "finishLevel(2)", "failLevel(4)" },
			AndroidJavaObject.calls.Where(c => c.Contains("Level(")).Select(c => c.Replace("com.umeng.analytics.game.UMGameAgent.", "")));
	}

	[Fact]
	public void ScoreBoardShowsScoresAndMovesOn() {
		Main.currentGameLevel = 0;
		Main.SetCurrentScore(27.6f);
		Load("ShowSocreScene");
		Frames(1);
		// 27.6 points are shown as 27, cut off rather than rounded.
		Assert.Equal("40 27 PTS PTS PTS", string.Join(" ", new[] { "WorldScoreText", "BestScoreText", "UnitText0", "UnitText1", "UnitText2" }.Select(Shown)));
		Assert.Equal("home_weixinShare", SpriteName("ShareButton/Sprite"));
		Press("ShareButton");
		Assert.Contains("itunes.apple.com", EasySDK.shared.Single());
		Press("AgainButton");
		Assert.Equal("GameNameScene", Scene);
		// Again replays the same level, so the index stays 0.
		Assert.Equal(0, Main.currentGameLevel);

		Main.currentGameLevel = 1;
		Main.SetCurrentScore(7.26f);
		Load("ShowSocreScene");
		Frames(1);
		// Time levels show one decimal: 7.26 becomes 7.3.
		Assert.Equal("6.5 7.3 S", Shown("WorldScoreText") + " " + Shown("BestScoreText") + " " + Shown("UnitText1"));
		Press("NextButton");
		Assert.Equal("GameNameScene", Scene);
		// Next moves to level 2, which is shown as 3.
		Assert.Equal("3", Shown("CurrentText"));

		// Level 23 offers no Next button, and on Android the share button shows a different
		// sprite.
		Main.currentGameLevel = 23;
		Application.platform = RuntimePlatform.Android;
		Load("ShowSocreScene");
		Assert.Null(GameObject.Find("NextButton"));
		Assert.Equal("home_weiboShare", SpriteName("ShareButton/Sprite"));
		Press("ListButton");
		Assert.Equal("TransitionalScene", Scene);
	}

	[Fact]
	public void FailScreenShowsTheGoalMissedAndOffersSkip() {
		Main.currentGameLevel = 1;
		Main.SetCurrentScore(20);
		Load("FailScene");
		// For level 1 the goal is a time at most 18.00, so 20 seconds misses it.
		Assert.Equal("20.00 S < = 18.00 S", Shown("ScoreText") + " " + Shown("GoalText"));
		Assert.NotNull(GameObject.Find("SkipButton"));
		Press("ReplayButton");
		Assert.Equal("GameNameScene", Scene);

		// Once the next level is unlocked there is nothing to skip, and the lone Replay button
		// moves to the centre at x 320.
		Main.SetNextLevelUnlock();
		Load("FailScene");
		Assert.Null(GameObject.Find("SkipButton"));
		Assert.Equal(320, GameObject.Find("ReplayButton").transform.position.x);
		Main.currentGameLevel = 23;
		Load("FailScene");
		Assert.Null(GameObject.Find("SkipButton"));
		Press("ListButton");
		Assert.Equal("TransitionalScene", Scene);
	}

	[Fact]
	public void KeyTipSpendsAKeyOrSendsToTheStore() {
		// Skipping with a key unlocks the next level, opens the level list and leaves gameDot at
		// 0.
		Main.currentGameLevel = 1;
		Load("FailScene");
		Press("SkipButton");
		Assert.NotNull(GameObject.Find("Tips_UseKey(Clone)"));
		Press("NoButton");
		Assert.Null(GameObject.Find("Tips_UseKey(Clone)"));
		Press("SkipButton");
		Press("YesButton");
		Assert.Equal("GameLevelScene", Scene);
		Assert.True(Main.gamedata[2].unlock);
		Assert.Equal(0, PlayerPrefsController.Instance.gameDot);

		// With gameDot at 0, Yes shows the not-enough-keys hint instead, level 4 stays locked, and
		// a second Yes opens the store.
		Main.currentGameLevel = 3;
		Load("FailScene");
		Press("SkipButton");
		Press("YesButton");
		Assert.Equal("FailScene tips_title_tips keyNotEnoughHint", Scene + " " + SpriteName("TipSprite") + " " + SpriteName("HintSprite"));
		Assert.False(Main.gamedata[4].unlock);
		Press("YesButton");
		Assert.Equal("StoreScene", Scene);
	}

	[Fact]
	public void WrongPressWarnsAndEndsTheRound() {
		Main.currentGameLevel = 4;
		Load("CaptionScene");
		Object.Instantiate(Resources.Load("PauseAndResume")); // as a level's Awake does
		Captions.startWarn(); // as a level's wrong press does
		// The warning disables the pause button so the round cannot be paused while it plays.
		Assert.False(GameObject.Find("PauseButton").GetComponent<tk2dUIItem>().enabled);
		Run(0.6f);
		Assert.Equal(320, GameObject.Find("WarnPrefab(Clone)").transform.position.x);
		RunUntil(() => Scene == "WarnScene", 3);
		Assert.Equal("Too many presses on one colour.", Shown("WarnText"));
		Press("RetryButton");
		Assert.Equal("GameNameScene", Scene);
		// Retry has already left the warn screen, so it is loaded again to test the list button.
		Load("WarnScene");
		Press("ListButton");
		Assert.Equal("TransitionalScene", Scene);
	}

	[Fact]
	public void RoundCaptionsShowAndGo() {
		Load("CaptionScene");
		Captions.startReadyGo();
		Assert.Equal("ready", SpriteName("ReadyGoPrefab(Clone)"));
		Run(0.8f);
		Assert.Equal("go", SpriteName("ReadyGoPrefab(Clone)"));
		Run(0.8f);
		Assert.Null(GameObject.Find("ReadyGoPrefab(Clone)"));

		foreach (GameLevel level in new[] { GameLevel.perfect, GameLevel.great, GameLevel.good, GameLevel.okay }) {
			Captions.startLevel(level, false);
			Assert.Equal(level.ToString(), SpriteName("LevelSprite"));
			Run(0.4f);
			Assert.NotNull(GameObject.Find("LevelPrefab(Clone)"));
			Run(0.8f);
			Assert.Null(GameObject.Find("LevelPrefab(Clone)"));
		}
		// With true the sprite is still set, but the caption is gone within 0.4 seconds rather
		// than staying for the next 0.8.
		Captions.startLevel(GameLevel.good, true);
		Assert.Equal("good", SpriteName("LevelSprite"));
		Run(0.4f);
		Assert.Null(GameObject.Find("LevelPrefab(Clone)"));

		GameObject prefab = (GameObject)Resources.Load("TitleLevelPrefab");
		((GameObject)Object.Instantiate(prefab, new Vector3(200, 300, 0), Quaternion.identity)).GetComponent<TitleLevelControlelr>().InitLevelAndScore("great", 7);
		Assert.Equal("great 7", SpriteName("TitleLevelPrefab(Clone)") + " " + Shown("ScoreText"));
		Run(0.6f);
		Assert.Null(GameObject.Find("TitleLevelPrefab(Clone)"));
	}

	[Fact]
	public void AndroidBackKeyLeavesForTheList() {
		Application.platform = RuntimePlatform.Android;
		foreach (string scene in new[] { "GameNameScene", "GameIntroduceScene", "ShowSocreScene", "FailScene", "WarnScene" }) {
			Load(scene);
			// In the name scene the tap raises the time scale, so the check that follows shows
			// that Escape resets it to 1 in every scene.
			Engine.Click(new Vector3(320, 480, 0)); // a tap, which speeds up the level's name, and back at once
			Engine.KeyDown(KeyCode.Escape);
			Frames(1);
			Assert.Equal("TransitionalScene", Scene);
			Assert.Equal(1, Time.timeScale);
		}
	}
}

// The pause menu, sound and music, the key store, App Store coins, the level list, sharing, analytics.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from GameTest's fresh state. The layouts registered here are keyed by scene
/// name, so Load of that name lays the scene out, and the static fields keep the components laid by
/// the latest run of a layout.
/// </summary>
public class MenuTests : GameTest {
	/// <summary>
	/// Set by each run of Audio, so after a second load they point at that load's copies; the test
	/// reads them as null once the game has destroyed those copies.
	/// </summary>
	static AudioController laidAudio;
	static BackgroundMusicController laidMusic;
	static LockController locks;
	static GameGradeShow grades;
	static UIGrid grid;

	/// <summary>
	/// xUnit builds a new instance for each test, so these layouts are registered again before
	/// every test, whatever an earlier test put under the same names.
	/// </summary>
	public MenuTests() {
		Scenes.layouts["StoreScene"] = Store;
		Scenes.layouts["GameLevelScene"] = LevelList;
		Scenes.layouts["AudioScene"] = Audio; // a scene that holds the sound objects, as the game's first scenes would
	}

	static void Audio() {
		Scenes.Camera();
		laidAudio = Scenes.Obj("AudioController").AddComponent<AudioController>();
		laidMusic = Scenes.Obj("BackgroundMusicController").AddComponent<BackgroundMusicController>();
	}

	/// <summary>
	/// The two tips objects become prefabs, so the store creates them as "(Clone)" copies whose
	/// OKButton child keeps its name. ExchangeButton3 sits under APPStoreObject, and the tests
	/// expect it gone off the iPhone.
	/// </summary>
	static void Store() {
		Scenes.Camera();
		Scenes.Obj("StoreController").AddComponent<StoreController>();
		Scenes.Button("ExchangeButton0");
		Scenes.Button("BackButton");
		Scenes.Text("CoinNumberText");
		Scenes.Text("KeyNumberText");
		GameObject app = Scenes.Obj("APPStoreObject");
		app.AddComponent<APPStoreObject>();
		Scenes.Obj("exchangeCoinSprite4", 0, 0, app);
		Scenes.Obj("hintSprite4", 0, 0, app);
		Scenes.Button("ExchangeButton3", app);
		GameObject coinTips = Scenes.Obj("Tips_CoinNotEnough");
		coinTips.AddComponent<CoinNotEnoughController>();
		Scenes.Button("OKButton", coinTips);
		Engine.Prefab("Tips_CoinNotEnough", coinTips);
		GameObject appTips = Scenes.Obj("Tips_AppStore");
		AppStoreHint hint = appTips.AddComponent<AppStoreHint>();
		hint.okButton = Scenes.Button("OKButton", appTips);
		hint.hintSprite = Scenes.Sprite("HintSprite", 0, 0, appTips, "appstoreSuccessHint", "appstoreFailHint");
		Engine.Prefab("Tips_AppStore", appTips);
	}

	// The level list: a grid of 24 cells, each with its show case and grade sprites.
	static void LevelList() {
		// Cells lie four to a row, 150 apart: cell 5 gives x 5 % 4 * 150 = 150 and y -5 / 4 * 150
		// = -150, so row one, column one.
		Scenes.Camera();
		GameObject root = Scenes.Obj("WindowRoot");
		grid = Scenes.Obj("Grid", 0, 0, root).AddComponent<UIGrid>();
		grid.gameObject.AddComponent<GirdController>();
		locks = Scenes.Obj("LevelList").AddComponent<LockController>();
		grades = locks.gameObject.AddComponent<GameGradeShow>();
		locks.WindowRoot = root;
		locks.unLockSprite = Scenes.Obj("UnlockButton").AddComponent<UISprite>();
		// Kept so the unlock test can match the one clip the sound object played.
		locks.unlockClip = new AudioClip();
		for (int i = 0; i < 24; i++) {
			GameObject cell = Scenes.Obj("Level" + i, i % 4 * 150, -i / 4 * 150, grid.gameObject);
			locks.showCaseArray[i] = Scenes.Obj("ShowCase", 0, 0, cell).AddComponent<UISprite>();
			locks.showCaseArray[i].spriteName = "showCase";
			grades.gradeSprite[i] = Scenes.Obj("Grade", 0, 0, cell).AddComponent<UISprite>();
		}
		// The dialog is laid once, then registered as a prefab, so a press creates a copy under
		// WindowRoot.
		UnlockController dialog = Scenes.Obj("UnlockPrefab").AddComponent<UnlockController>();
		dialog.yesButton = Scenes.Obj("YesButton", 0, 0, dialog.gameObject);
		dialog.noButton = Scenes.Obj("NoButton", 0, 0, dialog.gameObject);
		Engine.Prefab("UnlockPrefab", dialog.gameObject);
		Engine.Prefab("NGUIDialog_Second", Scenes.Obj("NGUIDialog_Second"));
	}

	/// <summary>
	/// The level is set before the load, so the level's scene reads level 0.
	/// </summary>
	static void PlayLevelZero() {
		Main.currentGameLevel = 0;
		Load("01_qbdjhScene");
	}

	[Fact]
	public void PauseStopsTimeAndLeadsBackToTheLevelOrTheList() {
		// The pause bar slides in: still at x 680 after 1.4 s, and at 560 about 2.7 s in.
		PlayLevelZero();
		GameObject bar = GameObject.Find("PauseAndResume(Clone)");
		Run(1.4f);
		Assert.Equal(680, bar.transform.position.x);
		Run(1.3f);
		Assert.Equal(560, bar.transform.position.x, 1);
		Press("PauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("PausePrefab(Clone)"));
		Press("ContinueButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PausePrefab(Clone)"));
		// Escape pauses only on Android, so the platform is switched first; the short run lets one
		// frame read the key.
		Application.platform = RuntimePlatform.Android;
		Engine.KeyDown(KeyCode.Escape);
		Run(0.03f);
		Assert.Equal(0, Time.timeScale);
		Press("AgainButton");
		// AgainButton reloads the scene, so the old bar is destroyed and Unity's == null reports
		// it gone.
		Assert.True(bar == null);
		Assert.Equal("01_qbdjhScene", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Press("PauseButton");
		Press("ListButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("TransitionalScene", Application.loadedLevelName);
	}

	[Fact]
	public void PauseMenuSwitchesSoundAndMusicAndSavesThem() {
		// A new player starts with sound and music on; each press flips one state.
		PlayLevelZero();
		Press("PauseButton");
		Assert.Equal("button_soundOn", SpriteName("SoundButton/Sprite"));
		Press("SoundButton");
		Press("MusicButton");
		Assert.Equal("button_soundOff", SpriteName("SoundButton/Sprite"));
		Assert.Equal("button_musicOff", SpriteName("MusicButton/Sprite"));
		Assert.Equal(0, AudioController.Instance.audio.volume);
		Assert.Equal(0, BackgroundMusicController.Instance.audio.volume);
		Press("MusicButton");
		Assert.Equal("button_musicOn", SpriteName("MusicButton/Sprite"));
		// Music switched back on plays at 0.3, the quiet volume.
		Assert.Equal(0.3f, BackgroundMusicController.Instance.audio.volume);
		Press("MusicButton");
		// The states are stored as ints in PlayerPrefs, and a restart reads them back.
		Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("soundEffectState"));
		Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("bgMusicState"));
		Restart();
		Assert.Equal(AudioState.turnOff, PlayerPrefsController.Instance.soundEffectState);
		Assert.Equal(AudioState.turnOff, PlayerPrefsController.Instance.bgMusicState);
	}

	[Fact]
	public void OneSoundAndOneMusicObjectSurviveLoadsAndPlayAtTheCamera() {
		// The second load lays fresh copies; the game destroys them and keeps the first pair,
		// which stays the Instance.
		Load("AudioScene");
		AudioController sound = laidAudio;
		BackgroundMusicController music = laidMusic;
		Load("AudioScene");
		Assert.True(laidAudio == null && laidMusic == null && sound != null && music != null);
		Assert.Same(sound, AudioController.Instance);
		Vector3 there = Camera.main.transform.position = new Vector3(100, 200, 0);
		AudioClip clip = new AudioClip();
		// Playing moves the sound object to the camera. The button sound adds a second entry to
		// the played list.
		sound.Play(clip);
		Assert.Equal(there, sound.transform.position);
		sound.PlayButtonAudio();
		Assert.Equal(2, sound.audio.played.Count);
		Assert.Same(clip, sound.audio.played[0]);
		music.Play(clip);
		Assert.True(music.audio.loop && music.audio.isPlaying);
		music.ChangePosition();
		Assert.Equal(there, music.transform.position);
		Assert.Equal(0.3f, music.audio.volume);
		// ChangePositionAndLoud raises the music to 0.8, where ChangePosition keeps it at 0.3.
		music.ChangePositionAndLoud();
		Assert.Equal(0.8f, music.audio.volume);
		PlayerPrefsController.Instance.ChangeBgMusicState();
		music.ChangePosition();
		Assert.Equal(0, music.audio.volume);
		// The += delegate runs the GameNameScene layout before Audio, so the level's name asks for
		// the music before the music object exists.
		Object.Destroy(music.gameObject); // music off, the level's name asks for the music before the music's own Awake
		Scenes.layouts["AudioScene"] = Scenes.layouts["GameNameScene"] + Audio;
		Load("AudioScene");
		music = laidMusic;
		Load("AudioScene");
		// The music laid by the first of these loads survives the second, and the second copy
		// goes.
		Assert.True(music != null && laidMusic == null);
	}

	[Fact]
	public void StoreTurnsThirtyCoinsIntoAKey() {
		Load("StoreScene");
		// The short run lets the store's Start show the purse and hide the App Store part.
		Run(0.1f);
		Assert.Null(GameObject.Find("ExchangeButton3")); // no App Store off the iPhone
		Assert.Equal("60", Shown("CoinNumberText"));
		Assert.Equal("1", Shown("KeyNumberText"));
		// Each exchange costs 30 coins: 60 buys two keys, 1 to 3. A third press with 0 coins opens
		// the tips and leaves the keys at 3.
		Press("ExchangeButton0");
		Press("ExchangeButton0");
		Assert.Equal("0", Shown("CoinNumberText"));
		Assert.Equal("3", Shown("KeyNumberText"));
		Press("ExchangeButton0");
		Assert.Equal("3", Shown("KeyNumberText"));
		Press("Tips_CoinNotEnough(Clone)/OKButton");
		Assert.Null(GameObject.Find("Tips_CoinNotEnough(Clone)"));
		Press("BackButton");
		Assert.Equal("HomeScene", Application.loadedLevelName);
	}

	[Fact]
	public void AppStoreGivesCoinsOnlyWhenPaid() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Load("StoreScene");
		Run(0.1f);
		// Unpaid, the fail hint shows and the coins stay at 60. Paid, 100 coins are added, making
		// 160. Both presses reached the App Store, hence two asks.
		Press("ExchangeButton3");
		Assert.Equal("appstoreFailHint", SpriteName("Tips_AppStore(Clone)/HintSprite"));
		Press("Tips_AppStore(Clone)/OKButton");
		Assert.Null(GameObject.Find("Tips_AppStore(Clone)"));
		Assert.Equal("60", Shown("CoinNumberText"));
		AppStore.paid = true;
		Press("ExchangeButton3");
		Assert.Equal("appstoreSuccessHint", SpriteName("Tips_AppStore(Clone)/HintSprite"));
		Assert.Equal("160", Shown("CoinNumberText"));
		Assert.Equal(2, AppStore.asked.Count);
	}

	[Fact]
	public void LevelListShowsLocksGradesAndTheUnlockButton() {
		Main.currentGameLevel = 0;
		// 36 lies between a (35) and s (40), so grade a.
		Main.SetCurrentScore(36); // level 0 played: grade a
		Main.SetNextLevelUnlock(); // level 1 open, never played
		Load("GameLevelScene");
		Run(0.1f);
		Assert.Equal("score_a", grades.gradeSprite[0].spriteName);
		// Unplayed and locked levels hide their grade sprite.
		Assert.False(grades.gradeSprite[1].gameObject.activeSelf);
		Assert.False(grades.gradeSprite[2].gameObject.activeSelf);
		Assert.Equal("showCase", locks.showCaseArray[1].spriteName);
		Assert.Equal("showCaseLock", locks.showCaseArray[2].spriteName);
		Assert.Same(grid.transform, locks.unLockSprite.transform.parent);
		// The unlock button is moved under the grid to the first locked cell, here Level2.
		Assert.Equal(GameObject.Find("Level2").transform.position, locks.unLockSprite.transform.position);
		// The cell size is scaled from a 640 by 960 layout to 768 by 1024: 921.6 wide, about
		// 1092.3 high.
		Assert.Equal(768f / 640 * 768, grid.cellWidth);
		Assert.Equal(1024f / 960 * 1024, grid.cellHeight);
	}

	/// <summary>
	/// Pressing the unlock button opens the dialog. One frame lets its copy appear before the
	/// dialog button is pressed.
	/// </summary>
	static void PressInDialog(string button) {
		Engine.Press(locks.unLockSprite.gameObject);
		Frames(1);
		Engine.Press(GameObject.Find("WindowRoot/UnlockPrefab(Clone)/" + button));
	}

	[Fact]
	public void UnlockDialogSpendsAKeyOnTheFirstLockedLevel() {
		Load("GameLevelScene");
		Run(0.1f);
		// No closes the dialog and keeps the one key. Yes spends it on level 1, the first locked
		// level, moves the button on to Level2 and plays the unlock clip once.
		PressInDialog("NoButton");
		Assert.Null(GameObject.Find("WindowRoot/UnlockPrefab(Clone)"));
		Assert.Equal(1, PlayerPrefsController.Instance.gameDot);
		PressInDialog("YesButton");
		Assert.Null(GameObject.Find("WindowRoot/UnlockPrefab(Clone)"));
		Assert.Equal(0, PlayerPrefsController.Instance.gameDot);
		Assert.Equal("showCase", locks.showCaseArray[1].spriteName);
		Assert.Equal(GameObject.Find("Level2").transform.position, locks.unLockSprite.transform.position);
		Assert.Same(locks.unlockClip, AudioController.Instance.audio.played.Single());
		// With no key left, Yes leads to the store instead.
		PressInDialog("YesButton");
		Assert.Equal("StoreScene", Application.loadedLevelName);
		// The restart shows both the unlock and the spent key were saved.
		Restart();
		Assert.Equal(new[] { true, true, false }, Main.gamedata.Take(3).Select(d => d.unlock));
		Assert.Equal(0, PlayerPrefsController.Instance.gameDot);
	}

	[Fact]
	public void ShareCoinGivesTenCoinsAndGoesAway() {
		Engine.Lay(() => { Scenes.Camera(); Scenes.Obj("ShareCoin").AddComponent<AddShareCoinController>(); });
		// The coin is added at once, 60 to 70. The object lasts between 3.8 and 4.1 seconds.
		Run(0.1f);
		Assert.Equal(70, PlayerPrefs.GetInt("gameGold")); // a new player's 60 and 10
		Run(3.7f);
		Assert.NotNull(GameObject.Find("ShareCoin"));
		Run(0.3f);
		Assert.Null(GameObject.Find("ShareCoin"));
	}

	[Fact]
	public void AnalyticsReachUmeng() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Scenes.Obj("UmengManager").AddComponent<UmengManager>();
		// The expected list starts with two resumes: one sent when the manager starts, one from
		// this broadcast.
		Engine.Broadcast("OnApplicationPause", false); // a resume first, as the player sends at start
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);
		Engine.Broadcast("OnApplicationQuit");
		string resume = "onResume(umeng-app-key,App Store)";
		Assert.Equal(new[] { resume, resume, "onPause", resume, "onKillProcess" }, Umeng.Analytics.calls);
		// On the iPhone, level counts make no Android calls.
		AnalyUserData.Instance.CountFinishLevel(3);
		Assert.Empty(AndroidJavaObject.calls);
		Application.platform = RuntimePlatform.Android;
		Scenes.Obj("UmengManager").AddComponent<UmengManager>();
		UmengController.onPause();
		AnalyUserData.Instance.CountFinishLevel(3);
		AnalyUserData.Instance.CountFailLevel(4);
		// On Android the manager starts with init and startLevel(Game). Every later call also goes
		// to the game agent class.
		string[] calls = { "init()", "startLevel(Game)", "onPause()", "finishLevel(3)", "failLevel(4)" };
		Assert.Equal(calls.Select(c => "com.umeng.analytics.game.UMGameAgent." + c), AndroidJavaObject.calls);
	}
}

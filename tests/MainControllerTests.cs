using UnityEngine;
using Xunit;

public class MainControllerTests : GameTest {
	// A fresh load of the data file, as the next run of the game would read it.
	static MainController Reload() {
		// Restart reads the saved data afresh.
		Restart();
		return Main;
	}

	[Fact]
	public void LevelsLoadWithGoalsUnitsAndUnlocks() {
		Assert.Equal(24, Main.gamedata.Length);
		for (int i = 0; i < 24; i++) {
			GameData data = Main.gamedata[i];
			Assert.Equal(i + 1, data.gameLevel);
			Assert.Equal(i == 0, data.unlock);
			Assert.Equal("n", data.bestGrade);
			// The starting best is the worst possible: 0 where higher is better (s above e), 999
			// where lower is better.
			Assert.Equal(data.goal.sGoal > data.goal.eGoal ? 0 : 999, data.bestScore);
			Assert.Contains(data.unit, new[] { "PTS", "S" });
			Assert.False(string.IsNullOrEmpty(data.firstText + data.introduce) || string.IsNullOrEmpty(data.warnText));
		}
		Goal qbdjh = Main.gamedata[0].goal, waky = Main.gamedata[8].goal;
		Assert.Equal(new[] { 40f, 35, 30, 25, 20, 15 }, new[] { qbdjh.sGoal, qbdjh.aGoal, qbdjh.bGoal, qbdjh.cGoal, qbdjh.dGoal, qbdjh.eGoal });
		Assert.Equal(new[] { 0.2f, 0.35f, 0.5f, 0.8f, 1.2f, 2 }, new[] { waky.sGoal, waky.aGoal, waky.bGoal, waky.cGoal, waky.dGoal, waky.eGoal });
		Assert.Equal("S", Main.gamedata[8].unit);
	}

	// Plays the scores in turn on a level; gives "grade best record" after the last.
	static string Score(int level, params float[] scores) {
		Main.currentGameLevel = level;
		foreach (float score in scores) Main.SetCurrentScore(score);
		GameData data = Main.gamedata[level];
		return data.bestGrade + " " + data.bestScore + " " + Main.isNewRecord;
	}

	[Fact]
	public void ScoresGiveGradesAndRecordsBothWaysAndAreSaved() {
		// A first play worse than e: "f" (level 0: points, higher is better, s 40 .. e 15; level 1: seconds, lower
		// is better, s 6.5 .. e 18; level 2: seconds, higher is better).
		Assert.Equal("f 0 False", Score(0, 10));
		Assert.Equal("f 999 False", Score(1, 20));
		Assert.Equal("f 0 False", Score(2, 5));
		// A score worse than e sets no record, even though it is above the starting 0.
		Assert.Equal("f 0 False", Score(0, 12));
		// 27 lies between c 25 and b 30, and it beats the saved 0.
		Assert.Equal("c 27 True", Score(0, 27));
		Assert.Equal("c 27 False", Score(0, 20));
		Assert.Equal("s 41 True", Score(0, 41));
		// 9.5 lies between a 8 and b 10 on level 1's seconds.
		Assert.Equal("b 9.5 True", Score(1, 9.5f));
		Assert.Equal("b 9.5 False", Score(1, 11));
		Assert.Equal("s 6.5 True", Score(1, 6.5f));
		MainController again = Reload();
		Assert.Equal("s", again.gamedata[0].bestGrade);
		Assert.Equal(41, again.gamedata[0].bestScore);
		Assert.Equal("s", again.gamedata[1].bestGrade);
		Assert.Equal(6.5f, again.gamedata[1].bestScore);
		Assert.Equal("f", again.gamedata[2].bestGrade);
	}

	[Fact]
	public void UnlocksAreSavedAndStopAfterTheLastLevel() {
		Main.currentGameLevel = 0;
		Main.SetNextLevelUnlock();
		Main.SetAssignLevelUnlock(5);
		// Unlocking past the last level, index 23, opens nothing.
		Main.currentGameLevel = 23;
		Main.SetNextLevelUnlock();
		MainController again = Reload();
		for (int i = 0; i < 24; i++) Assert.Equal(i == 0 || i == 1 || i == 5, again.gamedata[i].unlock);
	}

	[Fact]
	public void NewPlayerGetsCoinsAndAKeyToSpend() {
		PlayerPrefsController prefs = PlayerPrefsController.Instance;
		Assert.Equal(60, prefs.gameGold);
		Assert.Equal(1, prefs.gameDot);
		// Each key costs 30 of the 60 coins, so the third buy fails.
		Assert.True(prefs.BuyOneGameDot());
		Assert.True(prefs.BuyOneGameDot());
		Assert.False(prefs.BuyOneGameDot());
		Assert.Equal(0, prefs.gameGold);
		// The one key given and the two bought make three.
		for (int i = 0; i < 3; i++) Assert.True(prefs.UseKey());
		Assert.False(prefs.UseKey());
		Assert.Equal(0, prefs.gameDot);
		// The next run reads the same purse, with no second gift.
		Restart();
		Assert.Equal(0, PlayerPrefsController.Instance.gameGold);
		Assert.Equal(0, PlayerPrefsController.Instance.gameDot);
	}
}

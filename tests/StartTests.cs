/*
 * Runs Play.Main with a play rate while capturing console output, and checks that a fast player
 * reaches the score board and an idle player reaches the fail screen with a zero score.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : GameTest {
	static string PlayExample(string rate) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// The finally puts the console back even when the assert fails, so later tests do not
		// write into this buffer.
		try { Assert.Equal(0, Play.Main(new[] { rate })); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void FastPlayerReachesTheScoreBoard() {
		string fast = PlayExample("10");
		Assert.Contains("level 1: Punch / the / Thief", fast);
		Assert.Contains("goals s a b c d e: 40 35 30 25 20 15", fast);
		Assert.Matches(@"score \d+ PTS, grade [sabcde], coins", fast);
		Assert.Contains("== ShowSocreScene", fast);
		Assert.DoesNotContain("FailScene", fast);
	}

	[Fact]
	public void IdlePlayerReachesTheFailScreen() {
		string idle = PlayExample("0");
		Assert.Contains("score 00 PTS, grade f, coins 60", idle);
		Assert.Contains("== FailScene", idle);
		Assert.Contains("score 0 PTS, goal > = 15 PTS", idle);
	}
}

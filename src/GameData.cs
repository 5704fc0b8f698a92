/*
 * Plain per-level record, filled from the game data XML and shared through MainController's
 * gamedata array.
 */
using UnityEngine;

public class GameData {
	public int gameLevel;
	public string firstText;
	public string secondText;
	public string thirdText;
	public string warnText;
	public Goal goal;
	public string introduce;
	public float bestScore;
	public float worldScore;
	public string bestGrade;
    public string unit;
	public bool unlock;
}

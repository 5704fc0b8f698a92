/// <summary>
/// Four grades, perfect to okay, numbered 0 to 3, in the same order as the LevelSprite names laid
/// out in Scenes.
/// </summary>
public enum GameLevel {
	perfect,
	great,
	good,
	okay
}

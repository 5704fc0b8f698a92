/// <summary>
/// Two values: start, which is 0, and stop, which is 1.
/// </summary>
public enum GameState {
	start,
	stop
}

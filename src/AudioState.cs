/// <summary>
/// Two values: turnOn, which is 0, and turnOff, which is 1.
/// </summary>
public enum AudioState {
	turnOn,
	turnOff
}

/// <summary>
/// Three values with the fixed numbers 19, 20 and 21, so they do not start at 0.
/// </summary>
public enum GAME {
	BYSW = 19,
	CCSS = 20,
	JJJS = 21
}

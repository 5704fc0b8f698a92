/// <summary>
/// Three values, getS, getN and getF, numbered 0 to 2.
/// </summary>
public enum ScoreState {
	getS,
	getN,
	getF
}

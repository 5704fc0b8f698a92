/// <summary>
/// Six public float values, sGoal through eGoal, with no behaviour.
/// </summary>
public struct Goal {
	public float sGoal;
	public float aGoal;
	public float bGoal;
	public float cGoal;
	public float dGoal;
	public float eGoal;
}

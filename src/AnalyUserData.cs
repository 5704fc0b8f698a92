// The game's own analytics: reports finished and failed levels to Umeng's game agent, as UmengController does.
public class AnalyUserData : UmengController {
	
	private static AnalyUserData instance;
	
	public static AnalyUserData Instance {
		get{
			if(instance == null){
				instance = new AnalyUserData();
			}
			return instance;
		}
	}
	
	public void CountFinishLevel(int level){
		Agent.CallStatic("finishLevel", level.ToString());
	}
	
	public void CountFailLevel(int level){
		Agent.CallStatic("failLevel", level.ToString());
	}
}

// The game's own analytics: reports finished and failed levels to Umeng's game agent, as UmengController does.
using UnityEngine;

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
		if(Application.platform == RuntimePlatform.Android) Agent.CallStatic("finishLevel", level.ToString());
	}
	
	public void CountFailLevel(int level){
		if(Application.platform == RuntimePlatform.Android) Agent.CallStatic("failLevel", level.ToString());
	}
}

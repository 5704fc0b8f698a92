/*
 * Survives scene loads and reports resume on Awake and on returning from pause, pause when the app
 * pauses, and kill-process on quit. On Android it also initializes UmengController.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour {
	bool isPause = true;
		
	void Awake(){
		DontDestroyOnLoad(gameObject.transform.gameObject);
		
		Umeng.Analytics.onResume(Umeng.Analytics.AppKey,Umeng.Analytics.ChannelId);
		if(Application.platform == RuntimePlatform.Android) UmengController.InitUmeng(Umeng.Analytics.AppKey);
		
	}
	void OnApplicationPause(bool pauseStatus){
		isPause = pauseStatus;
		if(isPause){
			Umeng.Analytics.onPause();
			
		}
		else{
			Umeng.Analytics.onResume(Umeng.Analytics.AppKey,Umeng.Analytics.ChannelId);
		}
	}
	void OnApplicationQuit(){
		Umeng.Analytics.onKillProcess();
	}
}

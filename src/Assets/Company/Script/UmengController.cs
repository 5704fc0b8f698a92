/*
 * Wraps the Android UMGameAgent class through Unity's Java bridge, with static methods that
 * forward init, resume, pause, kill-process and startLevel calls using the current Unity activity
 * as context. InitUmeng runs init before startLevel, and UmengFeedBack calls ShowFeedback on the
 * activity.
 */
using UnityEngine;
using Umeng;

public class UmengController
{
	public static string channel = null;
	
	/// <summary>
	/// Start use Umeng API
	/// </summary>
	/// <param name="appkey">App key.</param>
    public static void InitUmeng(string appkey)
    {
		UMGameAgentInit();
		Agent.CallStatic("startLevel", "Game");
    }
	
	//This code emplemented showing Umeng feedback for Android
	public static void UmengFeedBack(){
		// The using blocks dispose the Java references to UnityPlayer and the activity after the
		// call.
		using (AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity=playerClass.GetStatic<AndroidJavaObject>("currentActivity")){
			currentActivity.Call("ShowFeedback");
		}
	}
	
    protected static AndroidJavaClass Agent
    {
        get
        {
            return SingletonHolder.instance_mobclick;
        }
    }
    protected static AndroidJavaObject Context
    {
        get
        {
            return SingletonHolder.instance_context;
        }
    }
	
    /// <summary>
    /// The nested class's static constructor runs once, on the first use of Agent or Context, so
    /// the Java class is created and the activity looked up only at that point.
    /// </summary>
    private static class SingletonHolder
    {
        public static AndroidJavaClass instance_mobclick;
        public static AndroidJavaObject instance_context;
        static SingletonHolder()
        {
            instance_mobclick = new AndroidJavaClass("com.umeng.analytics.game.UMGameAgent");
			UMGameAnalyticsLibForAndroid.UMGameAnalyticsTool.Init(instance_mobclick);
			
			using (AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                instance_context = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
	
	public static void UMGameAgentInit()
    {
 		Agent.CallStatic("init", Context);
    }
	public static void onResume()
    {
        Agent.CallStatic("onResume", Context);
    }
    public static void onResume(string appkey, string channelId)
    {
        Agent.CallStatic("onResume", Context,appkey,channelId);
    }
	
    public static void onPause()
    {
        Agent.CallStatic("onPause", Context);
    }
	
    public static void onKillProcess()
    {
        Agent.CallStatic("onKillProcess", Context);
    }
}

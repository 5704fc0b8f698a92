// Stand-ins for the outside services, which only keep a record of what they were asked:
// Umeng analytics (Umeng.Analytics, UMGameAnalyticsLibForAndroid.UMGameAnalyticsTool), the share SDK (EasySDK)
// and the App Store purchase (AppStore), which answers unpaid unless a test itself sets it paid.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng {
	public static class Analytics {
		public static readonly List<string> calls = new List<string>();
		public static string AppKey = "umeng-app-key";
		public static string ChannelId = "App Store";
		public static void onResume(string appKey, string channelId) { calls.Add("onResume(" + appKey + "," + channelId + ")"); }
		public static void onPause() { calls.Add("onPause"); }
		public static void onKillProcess() { calls.Add("onKillProcess"); }
	}
}

namespace UMGameAnalyticsLibForAndroid {
	public static class UMGameAnalyticsTool {
		public static AndroidJavaClass agent;
		public static void Init(AndroidJavaClass gameAgent) { agent = gameAgent; }
	}
}

public static class EasySDK {
	public static readonly List<string> shared = new List<string>();
	public static void CallShare(string text) { shared.Add(text); }
}

public static class AppStore {
	public static readonly List<string> asked = new List<string>();
	public static bool paid;
	// Asks for a product; the answer goes by message to the named object: onPaid with the product, or onFail.
	public static void Buy(string product, string objectName, string onPaid, string onFail) {
		asked.Add(product);
		GameObject target = GameObject.Find(objectName);
		if (paid) Engine.SendMessage(target, onPaid, product);
		else Engine.SendMessage(target, onFail, null);
	}
}

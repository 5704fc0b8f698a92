// Stand-in for iTween: a tween is a component on its object that moves, scales or turns it over game time
// (linear easing) and then sends its oncomplete message; onstart is sent when it begins.
// Keys read: position, amount, scale, rotation, time, delay, oncomplete/onstart with their target and params.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInQuad, easeInCubic, easeInQuint, easeInExpo, easeInOutCubic, easeInOutQuart, easeInOutBack, easeOutBack, easeOutBounce, easeOutSine }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float time, delay, elapsed;
	bool begun;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, new Hashtable { { "position", position }, { "time", time } }); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveAdd(GameObject target, Vector3 amount, float time) { MoveAdd(target, new Hashtable { { "amount", amount }, { "time", time } }); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, new Hashtable { { "scale", scale }, { "time", time } }); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

	public static void Stop(GameObject target) {
		foreach (iTween t in target.components.OfType<iTween>().ToArray()) Destroy(t);
	}
	public static void Stop() {
		foreach (iTween t in Engine.world.SelectMany(g => g.components.OfType<iTween>()).ToArray()) Destroy(t);
	}

	static void Launch(GameObject target, string kind, Hashtable args) {
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.kind == kind).ToArray()) Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	Vector3 Value {
		get { return kind == "move" ? transform.position : kind == "scale" ? transform.localScale : transform.eulerAngles; }
		set { if (kind == "move") transform.position = value; else if (kind == "scale") transform.localScale = value; else transform.eulerAngles = value; }
	}

	/// <summary>
	/// Easing is always linear and any easetype key is ignored. iTween itself honours easetype and
	/// defaults to easeOutExpo.
	/// </summary>
	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			from = Value;
			string key = kind == "move" ? "position" : kind == "scale" ? "scale" : "rotation";
			to = args.ContainsKey("amount") ? from + (Vector3)args["amount"] : (Vector3)args[key];
			Message("onstart");
			if (destroyed) return;
		}
		float p = time <= 0 ? 1 : Math.Min(1f, (elapsed - delay) / time);
		Value = Vector3.Lerp(from, to, p);
		if (p < 1) return;
		Destroy(this);
		Message("oncomplete");
	}

	void Message(string name) {
		string method = args[name] as string;
		GameObject target = args[name + "target"] as GameObject ?? gameObject;
		if (method != null && target != null) Engine.SendMessage(target, method, args[name + "params"]);
	}
}

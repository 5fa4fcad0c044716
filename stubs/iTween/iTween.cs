// Stand-in for iTween: MoveTo, ValueTo and PunchScale put a tween component on the target object;
// it advances with Time.deltaTime in its Update (linear, whatever the easetype), sends its callbacks
// through SendMessage and removes itself when done. A new tween of the same kind on the same object
// stops the running one at once, which then never completes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Value, Punch }

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	float run;	// seconds since the call, the delay included
	bool started;
	bool stopped;
	Vector3 begin;	// the position (or scale) the tween started from

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// keys: x, y, time, islocal, oncomplete, oncompletetarget
	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Move, args);
	}

	// keys: from, to, time, onupdate, onupdatetarget, oncomplete, oncompletetarget
	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Value, args);
	}

	// keys: x, y, time, delay, looptype
	public static void PunchScale(GameObject target, Hashtable args) {
		Launch(target, Kind.Punch, args);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.kind == kind && !old.stopped) {
				old.stopped = true;
				if (kind == Kind.Punch && old.started)
					target.transform.localScale = old.begin;	// the new punch starts from the base
				Destroy(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = tween.Number("time", 1f);
		tween.delay = tween.Number("delay", 0f);
	}

	void Update() {
		if (stopped)
			return;
		run += Time.deltaTime;
		if (run < delay)
			return;
		if (!started) {
			started = true;
			if (kind == Kind.Move)
				begin = IsLocal() ? transform.localPosition : transform.position;
			else if (kind == Kind.Punch)
				begin = transform.localScale;
		}
		float t = time > 0f ? Math.Min(1f, (run - delay) / time) : 1f;

		if (kind == Kind.Move) {
			Vector3 to = new Vector3(Number("x", begin.x), Number("y", begin.y), begin.z);
			Vector3 pos = t < 1f ? begin + (to - begin) * t : to;
			if (IsLocal())
				transform.localPosition = pos;
			else
				transform.position = pos;
		}
		else if (kind == Kind.Value) {
			float from = Number("from", 0f);
			float to = Number("to", 0f);
			Send("onupdate", "onupdatetarget", t < 1f ? from + (to - from) * t : to);
		}
		else {
			// A shake of three swings shrinking to nothing, back at the base scale when t reaches 1.
			float shake = (1f - t) * (float)Math.Sin(t * Math.PI * 6);
			transform.localScale = begin + new Vector3(Number("x", 0f), Number("y", 0f), 0f) * shake;
			if (t >= 1f && args["looptype"] is LoopType loop && loop != LoopType.none) {
				run -= time;
				return;
			}
		}

		if (t >= 1f) {
			stopped = true;
			Destroy(this);
			Send("oncomplete", "oncompletetarget", null);
		}
	}

	float Number(string key, float fallback) {
		return args[key] != null ? Convert.ToSingle(args[key]) : fallback;
	}

	bool IsLocal() {
		return args["islocal"] is bool local && local;
	}

	// Sends the method named under key to the object under targetKey (the tween's own object when
	// none is given), with the value if there is one.
	void Send(string key, string targetKey, object value) {
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		if (value != null)
			target.SendMessage(method, value);
		else
			target.SendMessage(method);
	}
}

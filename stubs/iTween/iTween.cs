// Stand-in for iTween (Pixelplacement): MoveTo/ScaleTo tweens run in the player loop and send their callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, easeOutCirc, linear }
	public enum LoopType { none }

	static readonly List<iTween> tweens = new List<iTween>();

	Hashtable args;
	bool scale, local, started;
	float time, delay, elapsed;
	EaseType ease;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void Stop()
	{
		foreach (var t in tweens.ToArray()) if (t != null) t.Dispose();
		tweens.Clear();
	}

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		var a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLower()] = e.Value;
		var t = target.AddComponent<iTween>();
		t.args = a;
		t.scale = scale;
		t.local = a["islocal"] is bool l && l;
		t.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		t.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		t.ease = a["easetype"] is EaseType et ? et : a["easetype"] is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : EaseType.easeOutExpo;
		tweens.Add(t);
		Engine.AddBusy(t);
	}

	void Update()
	{
		if (!started)
		{
			if ((delay -= Time.deltaTime) > 0) return;
			started = true;
			from = scale ? transform.localScale : local ? transform.localPosition : transform.position;
			to = from;
			// Only x and y are read, unlike iTween, which also takes z and a Vector3 "position" or
			// "scale" target that leave the target unchanged here.
			if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
			CallBack("onstart");
		}
		elapsed += Time.deltaTime;
		float p = Mathf.Clamp01(elapsed / time);
		p = ease == EaseType.linear ? p : ease == EaseType.easeOutCirc ? Mathf.Sqrt(1 - (p - 1) * (p - 1)) : p >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * p);
		Vector3 v3 = from + (to - from) * p;
		if (scale) transform.localScale = v3;
		else if (local) transform.localPosition = v3;
		else transform.position = v3;
		if (elapsed < time) return;
		Dispose();
		CallBack("oncomplete");
	}

	void OnEnable() { if (args != null) Engine.AddBusy(this); }

	void OnDisable() { Engine.RemoveBusy(this); }

	void CallBack(string kind)
	{
		if (!(args[kind] is string method)) return;
		var target = args[kind + "target"] as GameObject ?? gameObject;
		target.SendMessage(method, args[kind + "params"]);
	}

	void Dispose()
	{
		tweens.Remove(this);
		Engine.RemoveBusy(this);
		Destroy(this);
	}
}

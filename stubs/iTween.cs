// Stand-in for the iTween tweening plug-in (headless; written from its callers in src/).
using System;
using System.Collections;
using UnityEngine;

// A tween is an iTween component on the tweened GameObject. It waits "delay" seconds, then runs "time" seconds
// (scaled time, default 1) with "easetype" (default easeOutExpo), then sets the exact end value, removes itself
// and sends "oncomplete". Start values are taken when the delay has passed. Keys are case-insensitive, unknown
// keys are ignored. A new Move/Shake, Rotate, Scale or Fade tween stops the running one of the same group on that
// object; ValueTo tweens never stop each other. Time 0 completes at the object's next Update.
public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInOutQuad, easeOutExpo }
	public const EaseType defaultEaseType = EaseType.easeOutExpo;

	enum Kind { Move, Rotate, RotateAdd, Scale, Value, Fade, Shake }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed, lastEased;
	EaseType ease;
	bool local, started, dead;
	Space space;
	Vector3 v0, v1;
	bool vec; // ValueTo of Vector3s, else of floats
	Quaternion q0, q1;
	Renderer[] renderers;
	float[] alphas;

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

	// Stops and removes every tween on the object, without callbacks.
	public static void Stop(GameObject target) {
		if (!target) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
	}

	static Kind Group(Kind k) { return k == Kind.Shake ? Kind.Move : k == Kind.RotateAdd ? Kind.Rotate : k; }

	static void Launch(GameObject target, Hashtable h, Kind kind) {
		if (!target) return;
		var a = new Hashtable();
		foreach (DictionaryEntry e in h) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		if (kind != Kind.Value)
			foreach (iTween old in target.GetComponents<iTween>())
				if (!old.dead && Group(old.kind) == Group(kind)) old.Kill();
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.time = Num(a["time"], 1);
		t.delay = Num(a["delay"], 0);
		object ez = a["easetype"];
		t.ease = ez is EaseType ? (EaseType)ez : defaultEaseType;
		t.local = a["islocal"] is bool && (bool)a["islocal"];
		t.space = a["space"] is Space ? (Space)a["space"] : Space.Self;
	}

	static float Num(object o, float def) { return o == null ? def : Convert.ToSingle(o); }
	static Vector3 Vec(object o) { return o is Transform ? ((Transform)o).position : o is Vector3 ? (Vector3)o : Vector3.one * Num(o, 0); }

	void Kill() { dead = true; Destroy(this); }

	void Update() {
		if (dead) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) { started = true; Begin(); }
		float p = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
		Apply(Ease(ease, p), p >= 1);
		if (dead || p < 1) return;
		Kill(); // done before the callback, so a tween started from oncomplete (e.g. a new FadeTo) is left alone
		Send("oncomplete", args["oncompleteparams"]);
	}

	Transform tr { get { return transform; } }
	Vector3 Pos { get { return local ? tr.localPosition : tr.position; } set { if (local) tr.localPosition = value; else tr.position = value; } }
	Quaternion Rot { get { return local ? tr.localRotation : tr.rotation; } set { if (local) tr.localRotation = value; else tr.rotation = value; } }

	void Begin() {
		switch (kind) {
		case Kind.Move: v0 = Pos; v1 = Vec(args["position"]); break;
		case Kind.Shake: v0 = Pos; v1 = Vec(args["amount"]); break;
		case Kind.Scale: v0 = tr.localScale; v1 = Vec(args["scale"]); break;
		case Kind.RotateAdd: q0 = tr.rotation; v1 = Vec(args["amount"]); break;
		case Kind.Rotate:
			q0 = Rot;
			object r = args["rotation"];
			q1 = r is Quaternion ? (Quaternion)r : r is Transform ? ((Transform)r).rotation : Quaternion.Euler(Vec(r));
			break;
		case Kind.Value:
			object f = args["from"], to = args["to"];
			vec = f is Vector3 || to is Vector3;
			v0 = vec ? Vec(f) : new Vector3(Num(f, 0), 0, 0);
			v1 = vec ? Vec(to) : new Vector3(Num(to, 0), 0, 0);
			break;
		case Kind.Fade:
			var list = new System.Collections.Generic.List<Renderer>();
			Collect(tr, list);
			renderers = list.ToArray();
			alphas = new float[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) alphas[i] = renderers[i].material.color.a;
			v1 = new Vector3(Num(args["alpha"] ?? args["amount"], 0), 0, 0);
			break;
		}
	}

	static void Collect(Transform t, System.Collections.Generic.List<Renderer> list) {
		var r = t.GetComponent<Renderer>();
		if (r && r.material != null) list.Add(r);
		for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), list);
	}

	void Apply(float e, bool end) {
		switch (kind) {
		case Kind.Move: Pos = end ? v1 : v0 + (v1 - v0) * e; break;
		case Kind.Scale: tr.localScale = end ? v1 : v0 + (v1 - v0) * e; break;
		case Kind.Rotate: Rot = end ? q1 : Quaternion.Slerp(q0, q1, e); break;
		case Kind.RotateAdd:
			if (end) tr.rotation = space == Space.World ? Quaternion.Euler(v1) * q0 : q0 * Quaternion.Euler(v1);
			else tr.Rotate(v1 * (e - lastEased), space);
			lastEased = e;
			break;
		case Kind.Shake:
			if (end) { Pos = v0; break; }
			float k = 1 - e;
			Pos = v0 + new Vector3(v1.x * UnityEngine.Random.Range(-1f, 1f), v1.y * UnityEngine.Random.Range(-1f, 1f), v1.z * UnityEngine.Random.Range(-1f, 1f)) * k;
			break;
		case Kind.Fade:
			for (int i = 0; i < renderers.Length; i++) {
				if (!renderers[i]) continue;
				Color c = renderers[i].material.color;
				c.a = end ? v1.x : alphas[i] + (v1.x - alphas[i]) * e;
				renderers[i].material.color = c;
			}
			break;
		case Kind.Value:
			Vector3 v = end ? v1 : v0 + (v1 - v0) * e;
			Send("onupdate", vec ? (object)v : v.x);
			break;
		}
	}

	// Sends the named callback ("oncomplete" / "onupdate") to its "...target" (default: the tweened object).
	void Send(string key, object value) {
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		object o = args[key + "target"];
		GameObject to = o == null ? gameObject : o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
		if (to) to.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType e, float t) {
		if (e == EaseType.easeInOutQuad) return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		if (e != EaseType.easeOutExpo) return t;
		float u = 1 - t;
		return u <= 0 ? 1 : 1 - Mathf.Pow(2, 10 * (u - 1));
	}
}

// Stand-in for the iTween library: each tween is a component on its target that runs in frames
// (delay, time, ease, loop, local or world, path, name) and sends its onstart, onupdate and
// oncomplete messages by name to their targets; a tween that starts replaces a running one of its
// kind on the same object. Keys are matched without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// This stub has only these ease types; iTween also has others, such as spring and
	/// easeOutBounce.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, easeOutBack }

	public enum LoopType { none, loop, pingPong }

	private enum Kind { Move, Scale, Rotate, RotateAdd, Value }

	private Kind kind;
	private Hashtable args;
	private float delay;
	private float time = 1f;
	private float elapsed;
	private bool running;
	private bool isPaused;
	private bool isLocal;
	private EaseType ease = EaseType.easeOutExpo;
	private LoopType loop = LoopType.none;
	private Vector3 from;
	private Vector3 to;
	private bool fromGiven;
	private Vector3[] path;
	private float fromValue;
	private float toValue;

	/// <summary>The tween's name, for StopByName.</summary>
	public string tweenName;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[(string)pairs[i]] = pairs[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, Kind.Move, args, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { launch(target, Kind.Move, args, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, Kind.Scale, args, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { launch(target, Kind.Scale, args, true); }
	public static void RotateTo(GameObject target, Hashtable args) { launch(target, Kind.Rotate, args, false); }
	public static void RotateAdd(GameObject target, Hashtable args) { launch(target, Kind.RotateAdd, args, false); }
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, Kind.Value, args, false); }

	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponentsInChildren<iTween>(true)) if (t.gameObject == target) t.dispose(); }

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponentsInChildren<iTween>(true)) if (t.gameObject == target && t.tweenName == name) t.dispose();
	}

	public static void StopByName(string name) { foreach (iTween t in Engine.All<iTween>()) if (t.tweenName == name) t.dispose(); }

	public static void Pause(GameObject target) { foreach (iTween t in target.GetComponentsInChildren<iTween>(true)) if (t.gameObject == target) t.isPaused = true; }

	public static void Resume(GameObject target) { foreach (iTween t in target.GetComponentsInChildren<iTween>(true)) if (t.gameObject == target) t.isPaused = false; }

	/// <summary>
	/// Both DrawPath overloads draw nothing in this stub, unlike iTween, which draws the path with
	/// Gizmos when called from OnDrawGizmos.
	/// </summary>
	public static void DrawPath(Vector3[] path) { }
	public static void DrawPath(Transform[] path) { }

	private static float number(object v) { return Convert.ToSingle(v); }

	private static void launch(GameObject target, Kind kind, Hashtable args, bool reverse)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args != null) foreach (DictionaryEntry e in args) table[(string)e.Key] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = table;
		if (table.Contains("time")) tween.time = number(table["time"]);
		if (table.Contains("delay")) tween.delay = number(table["delay"]);
		if (table.Contains("easetype")) tween.ease = table["easetype"] is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)table["easetype"]) : (EaseType)table["easetype"];
		if (table.Contains("looptype")) tween.loop = table["looptype"] is string ? (LoopType)Enum.Parse(typeof(LoopType), (string)table["looptype"]) : (LoopType)table["looptype"];
		if (table.Contains("islocal")) tween.isLocal = (bool)table["islocal"];
		if (table.Contains("name")) tween.tweenName = (string)table["name"];
		if (reverse)
		{
			// The object jumps to the given values and tweens back to where it was.
			Vector3 current = tween.read();
			Vector3 given = tween.targetOf(current);
			tween.write(given);
			tween.from = given;
			tween.to = current;
			tween.fromGiven = true;
		}
	}

	private Vector3 read()
	{
		switch (kind)
		{
			case Kind.Scale: return transform.localScale;
			case Kind.Move: return isLocal ? transform.localPosition : transform.position;
			default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	private void write(Vector3 v)
	{
		switch (kind)
		{
			case Kind.Scale: transform.localScale = v; break;
			case Kind.Move: if (isLocal) transform.localPosition = v; else transform.position = v; break;
			default: if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
		}
	}

	/// <summary>The end values the arguments ask for, from the current ones.</summary>
	private Vector3 targetOf(Vector3 current)
	{
		string key = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : kind == Kind.Rotate ? "rotation" : "amount";
		Vector3 end = kind == Kind.RotateAdd ? Vector3.zero : current;
		if (args.Contains(key))
		{
			object v = args[key];
			// A Transform given for scale yields its Euler angles here, whereas iTween takes the
			// Transform's localScale.
			end = v is Transform ? (kind == Kind.Move ? ((Transform)v).position : ((Transform)v).eulerAngles) : (Vector3)v;
		}
		if (args.Contains("x")) end.x = number(args["x"]);
		if (args.Contains("y")) end.y = number(args["y"]);
		if (args.Contains("z")) end.z = number(args["z"]);
		if (kind == Kind.RotateAdd) return current + end;
		return end;
	}

	/// <summary>Starts the tween: it replaces a running one of its kind on the object, and is
	/// dropped when it is the same as that one.</summary>
	private bool begin()
	{
		foreach (iTween other in GetComponentsInChildren<iTween>(true))
		{
			if (other == this || other.gameObject != gameObject || !other.running || other.kind != kind || kind == Kind.Value || other.fromGiven != fromGiven) continue;
			if (other.args.Count == args.Count && args.Keys.Cast<string>().All(k => other.args.Contains(k) && Equals(other.args[k], args[k]))) { dispose(); return false; }
			other.dispose();
		}
		running = true;
		if (kind == Kind.Value)
		{
			fromValue = args.Contains("from") ? number(args["from"]) : 0f;
			toValue = args.Contains("to") ? number(args["to"]) : 0f;
		}
		else if (!fromGiven)
		{
			from = read();
			to = targetOf(from);
			if (kind == Kind.Rotate)
				to = new Vector3(clerp(from.x, to.x), clerp(from.y, to.y), clerp(from.z, to.z));
			if (kind == Kind.Move && args.Contains("path"))
			{
				// Only a Vector3 array is taken here; iTween also accepts an array of Transforms,
				// on which this cast throws.
				path = (Vector3[])args["path"];
				if (path.Length > 0) to = path[path.Length - 1];
			}
		}
		send("onstart", null);
		return true;
	}

	/// <summary>The end angle reached the short way round from the start angle.</summary>
	private static float clerp(float start, float end)
	{
		float diff = ((end - start) % 360f + 540f) % 360f - 180f;
		return start + diff;
	}

	void Update()
	{
		if (isPaused) return;
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f || !begin()) return;
		}
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		float e = eased(t);
		if (kind == Kind.Value)
		{
			float value = fromValue + (toValue - fromValue) * e;
			send("onupdate", value);
		}
		else
		{
			write(path != null && path.Length > 1 ? alongPath(e) : Vector3.LerpUnclamped(from, to, e));
			if (args.Contains("onupdate")) send("onupdate", args["onupdateparams"]);
		}
		if (t < 1f) return;
		// pingPong restarts from the beginning here, just as loop does, unlike iTween, which plays
		// each second pass back the other way.
		if (loop != LoopType.none)
		{
			elapsed = 0f;
			if (kind == Kind.RotateAdd) { Vector3 step = to - from; from = to; to = to + step; }
			send("oncomplete", args["oncompleteparams"]);
			return;
		}
		dispose();
		send("oncomplete", args["oncompleteparams"]);
	}

	/// <summary>
	/// The path is followed in straight segments between its nodes here, where iTween moves along a
	/// curve through them.
	/// </summary>
	private Vector3 alongPath(float e)
	{
		float scaled = e * (path.Length - 1);
		int i = Mathf.Clamp(Mathf.FloorToInt(scaled), 0, path.Length - 2);
		return Vector3.LerpUnclamped(path[i], path[i + 1], scaled - i);
	}

	private void send(string key, object value)
	{
		if (!args.Contains(key)) return;
		GameObject target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (target == null) return;
		string method = args[key] as string;
		if (method == null) return;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	private void dispose()
	{
		running = false;
		isPaused = true;
		enabled = false;
		Destroy(this);
	}

	private float eased(float t)
	{
		const float PI = Mathf.PI;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc:
				return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
			case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
		}
		return t;
	}
}

/// <summary>A path drawn in the scene, found by its name.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The nodes of the scene's path of that name; an empty array when there is none.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath p in Engine.All<iTweenPath>())
			if (p.pathName == requestedName) return p.nodes.ToArray();
		// iTween returns null when no path has the name, not an empty array.
		return new Vector3[0];
	}
}

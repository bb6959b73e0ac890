// Stand-in for iTween (Bob Berkebile's tweening library for Unity): ValueTo, MoveTo, MoveBy, ScaleTo and
// ShakePosition over "time" seconds of game time; "onupdate" gets the value each frame, then "oncomplete"
// goes to "oncompletetarget" (else the tweened object) with "oncompleteparams".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInSine, easeInBack }

	enum Kind { Value, Move, Scale, Shake }

	Kind kind;
	Hashtable args;
	float time = 1f, elapsed;
	EaseType ease = EaseType.easeOutQuad;
	float fromValue, toValue;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.Shake, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		if (args.ContainsKey("time")) t.time = System.Convert.ToSingle(args["time"]);
		if (args.ContainsKey("easetype"))
			t.ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)System.Enum.Parse(typeof(EaseType), args["easetype"].ToString());
		else if (kind == Kind.Shake)
			t.ease = EaseType.linear;
	}

	void Begin()
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Value:
				fromValue = System.Convert.ToSingle(args["from"]);
				toValue = System.Convert.ToSingle(args["to"]);
				break;
			case Kind.Move:
				from = tr.position;
				if (args.ContainsKey("amount"))
				{
					Vector3 amount = (Vector3)args["amount"];
					to = from + tr.TransformDirection(amount);
				}
				else
					to = (Vector3)args["position"];
				break;
			case Kind.Scale:
				from = tr.localScale;
				to = (Vector3)args["scale"];
				break;
			case Kind.Shake:
				from = tr.localPosition;
				to = (Vector3)args["amount"];
				break;
		}
	}

	void Update()
	{
		if (elapsed == 0) Begin();
		elapsed += Time.deltaTime;
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f, e = Ease(p);
		switch (kind)
		{
			case Kind.Value:
				float v = fromValue + (toValue - fromValue) * e;
				if (args.ContainsKey("onupdate"))
					SendMessage((string)args["onupdate"], v, SendMessageOptions.DontRequireReceiver);
				break;
			case Kind.Move: transform.position = from + (to - from) * e; break;
			case Kind.Scale: transform.localScale = from + (to - from) * e; break;
			case Kind.Shake:
				float fade = 1f - p;
				transform.localPosition = p < 1f ? from + new Vector3(Random.Range(-1f, 1f) * to.x, Random.Range(-1f, 1f) * to.y, Random.Range(-1f, 1f) * to.z) * fade : from;
				break;
		}
		if (p < 1f) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
			(args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject).SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float p)
	{
		switch (ease)
		{
			case EaseType.linear: return p;
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return -p * (p - 2);
			case EaseType.easeInSine: return 1 - Mathf.Cos(p * Mathf.PI / 2);
			default: return p * p * (2.70158f * p - 1.70158f);	// easeInBack
		}
	}
}

// Stand-in for the iTween tweening library: a small working replacement. A tween is a component on
// the tweened object that runs on game time (so it stops while Time.timeScale is 0). Moves change the
// position over their time; fades have no renderer to act on here, so only their time counts. At the
// end "oncomplete" is sent by name to "oncompletetarget", or to the tweened object. Keys are read in
// any case, numbers as int, float or double.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInSine, easeOutExpo }

	static GameObject cameraFade;
	Hashtable args;
	bool moves;
	Vector3 from, to;
	float elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Vector3 p = target.transform.position;
		launch(target, args, p, new Vector3(number(args, "x", p.x), number(args, "y", p.y), p.z));
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		Vector3 p = target.transform.position;
		launch(target, args, p, new Vector3(p.x + number(args, "x", 0), p.y + number(args, "y", 0), p.z));
	}

	public static void MoveFrom(GameObject target, Hashtable args) {
		Vector3 p = target.transform.position;
		Vector3 start = new Vector3(number(args, "x", p.x), number(args, "y", p.y), p.z);
		target.transform.position = start;
		launch(target, args, start, p);
	}

	public static void FadeTo(GameObject target, Hashtable args) {
		launch(target, args, null, null);
	}

	public static void FadeTo(GameObject target, float alpha, float time) {
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	public static void FadeFrom(GameObject target, float alpha, float time) {
		FadeTo(target, alpha, time);
	}

	public static void CameraFadeAdd() {
		if (cameraFade == null) {
			cameraFade = new GameObject("iTween Camera Fade");
		}
	}

	public static void CameraFadeTo(Hashtable args) {
		FadeTo(cameraFade, args);
	}

	static float number(Hashtable args, string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static void launch(GameObject target, Hashtable args, Vector3? from, Vector3? to) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.moves = from.HasValue;
		tween.from = from.GetValueOrDefault();
		tween.to = to.GetValueOrDefault();
	}

	void Update() {
		elapsed += Time.deltaTime;
		float delay = number(args, "delay", 0), time = number(args, "time", 1);
		if (elapsed < delay) {
			return;
		}
		float t = time <= 0 ? 1 : Mathf.Min(1, (elapsed - delay) / time);
		if (moves) {
			transform.position = from + (to - from) * ease(t);
		}
		if (t < 1) {
			return;
		}
		Destroy(this);
		if (args.ContainsKey("oncomplete")) {
			GameObject target = (args["oncompletetarget"] as GameObject) ?? gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}

	float ease(float t) {
		switch (args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear) {
			case EaseType.easeInSine:
				return 1 - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeOutExpo:
				return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			default:
				return t;
		}
	}
}

// Replacement for the iTween tween library, written from this project's calls: each tween is an
// iTween component on the object it moves, so GetComponent<iTween>() finds it and Destroy stops it.
// Every ease is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { pingPong }

	Func<Vector3> mGetStart;
	Func<Vector3, Vector3> mGetEnd;
	Action<Vector3> mApply;
	float mf_Time, mf_Delay, mf_Elapsed;
	bool mb_PingPong, mb_Started;
	Vector3 mv_From, mv_To;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable _hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
		{
			_hash[args[i]] = args[i + 1];
		}
		return _hash;
	}

	/// <summary>Sends "onupdate" to "onupdatetarget" each frame with the value between "from" and "to", the end value last.</summary>
	public static void ValueTo (GameObject target, Hashtable args)
	{
		bool _isInt = args["from"] is int;
		Vector3 _from = new Vector3 (Convert.ToSingle (args["from"]), 0f, 0f);
		Vector3 _to = new Vector3 (Convert.ToSingle (args["to"]), 0f, 0f);
		GameObject _receiver = (GameObject)args["onupdatetarget"];
		string _method = (string)args["onupdate"];
		Add (target, args, () => _from, v => _to,
			v => _receiver.SendMessage (_method, _isInt ? (object)(int)Math.Round (v.x) : v.x));
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Transform _t = target.transform;
		Add (target, args, () => _t.position, p => new Vector3 (Arg (args, "x", p.x), Arg (args, "y", p.y), Arg (args, "z", p.z)),
			v => _t.position = v);
	}

	public static void RotateTo (GameObject target, Hashtable args)
	{
		Transform _t = target.transform;
		Add (target, args, () => _t.localEulerAngles, r => new Vector3 (Arg (args, "x", r.x), Arg (args, "y", r.y), Arg (args, "z", r.z)),
			v => _t.localEulerAngles = v);
	}

	public static void ScaleTo (GameObject target, Hashtable args)
	{
		Transform _t = target.transform;
		Add (target, args, () => _t.localScale, s => (Vector3)args["scale"], v => _t.localScale = v);
	}

	static float Arg (Hashtable args, string key, float current)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args[key]) : current;
	}

	static void Add (GameObject target, Hashtable args, Func<Vector3> getStart, Func<Vector3, Vector3> getEnd, Action<Vector3> apply)
	{
		iTween _tween = target.AddComponent<iTween> ();
		_tween.mGetStart = getStart;
		_tween.mGetEnd = getEnd;
		_tween.mApply = apply;
		// Only time, delay and looptype are read; keys such as oncomplete, which iTween calls when
		// a tween ends, are ignored in this stub.
		_tween.mf_Time = args.ContainsKey ("time") ? Convert.ToSingle (args["time"]) : 1f;
		_tween.mf_Delay = args.ContainsKey ("delay") ? Convert.ToSingle (args["delay"]) : 0f;
		_tween.mb_PingPong = args.ContainsKey ("looptype") && (LoopType)args["looptype"] == LoopType.pingPong;
	}

	void Update ()
	{
		mf_Elapsed += Time.deltaTime;
		if (mf_Elapsed < mf_Delay)
		{
			return;
		}
		if (!mb_Started)
		{
			mb_Started = true;
			mv_From = mGetStart ();
			mv_To = mGetEnd (mv_From);
		}
		float _t = mf_Time > 0f ? Math.Min (1f, (mf_Elapsed - mf_Delay) / mf_Time) : 1f;
		mApply (Vector3.Lerp (mv_From, mv_To, _t));
		if (_t < 1f)
		{
			return;
		}
		if (mb_PingPong)
		{
			Vector3 _swap = mv_From;
			mv_From = mv_To;
			mv_To = _swap;
			mf_Elapsed = mf_Delay;
		}
		else
		{
			Destroy (this);
		}
	}
}

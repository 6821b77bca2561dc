/*
 * Stands in for the engine's side of one scene. Build resets the engine, applies the settings to
 * StaticVariables and builds the controller, then Create and Fill give every empty object field
 * its own object, recursively and by reflection. Objects are built inactive and switched on only
 * once all fields are filled, with the controller last, after a baseline snapshot. Run applies one
 * input line to the controller, advances 180 frames and returns the differences from the previous
 * snapshot. mObjects keeps each object by name, so input lines can pass objects by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for one of the two scenes: builds it as the Unity scene would, runs its
/// frames, and calls its controller as a button or another script would.
/// </summary>
public class Scene
{
	const int FramesPerSecond = 30;
	const float SecondsPerLine = 6f;
	// Vehicles and levels alike.
	const int ArrayLength = 15;

	/// <summary>
	/// InGameUIHandler or UpgradeManager; Run, Call and Changes all reflect on its type.
	/// </summary>
	public MonoBehaviour mController;
	/// <summary>
	/// Keyed by full name, such as "mg_Cars[0]._carDOOR"; a repeated name overwrites the earlier
	/// entry.
	/// </summary>
	readonly Dictionary<string, GameObject> mObjects = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Kept in creation order, so AdManager and SoundsHandler, added first, wake before the objects
	/// built after them.
	/// </summary>
	readonly List<GameObject> mToShow = new List<GameObject> ();
	/// <summary>
	/// Matched against the bare field name, so the single "_carDOOR" entry keeps every car's door
	/// inactive; objects made by Add have field "" and are always shown.
	/// </summary>
	HashSet<string> mHidden;
	Dictionary<string, string> mSeen = new Dictionary<string, string> ();

	/// <summary>Builds "InGame" or "Upgrade" after applying each "name=value" setting to StaticVariables.</summary>
	public static Scene Build (string sceneName, params string[] settings)
	{
		// Without this, objects, timers and coroutines from an earlier Build would still run in
		// Frame.
		Engine.Clear ();
		foreach (string each in settings)
		{
			// A null target suits StaticVariables, whose fields are static; an unknown name
			// throws, and Main reports it.
			Set (typeof (StaticVariables), null, each);
		}
		Scene _scene = new Scene ();
		if (sceneName == "InGame")
		{
			_scene.BuildInGame ();
		}
		else if (sceneName == "Upgrade")
		{
			_scene.BuildUpgrade ();
		}
		else
		{
			throw new ArgumentException ("no scene " + sceneName + ": InGame or Upgrade");
		}
		// The controller wakes apart, after the baseline snapshot, so its Awake and OnEnable run
		// with every other object already awake, and what they change shows in the first
		// Run(null).
		_scene.mToShow.Remove (_scene.mController.gameObject);
		foreach (GameObject each in _scene.mToShow)
		{
			each.SetActive (true);
		}
		_scene.Changes ();
		_scene.mController.gameObject.SetActive (true);
		return _scene;
	}

	void BuildInGame ()
	{
		mHidden = new HashSet<string> { "obj_Rate", "obj_Share", "obj_Shop", "obj_InGame", "obj_FreeCash", "obj_Pause", "obj_LC", "obj_LF",
			"obj_bestScore", "obj_Locked", "obj_Unlocked", "_Player", "mg_HelpObj", "Airtime_val", "_Levels", "Stars", "LCStars", "_camScript", "_carDOOR" };
		Add<AdManager> ();
		Add<SoundsHandler> ();
		InGameCarHandler _cars = Add<InGameCarHandler> ();
		for (int i = 0; i < _cars.mg_Cars.Length; i++)
		{
			GameObject _car = _cars.mg_Cars [i];
			// Disabled before the car is activated, so Wake sends this controller Awake but no
			// OnEnable.
			_car.AddComponent<RCC_CarControllerV3> ().enabled = false;
			VehicleController _vehicle = _car.AddComponent<VehicleController> ();
			Fill (_vehicle, _car.name + ".");
			_vehicle._carOpenPos.position = new Vector3 (1.5f, 0f, 0f);
			// Preset 2, distance 6 and height 2, equals CameraSmoothFollow's starting mf_Distance
			// and mf_Height.
			_vehicle._cameraVal = new[] { Preset (8f, 3f), Preset (4f, 1.5f), Preset (6f, 2f), Preset (3f, 1.5f) };
		}
		// The last car is entered without the walk-in.
		_cars.mg_Cars [_cars.mg_Cars.Length - 1].GetComponent<VehicleController> ()._carOpenPos = null;

		InGameUIHandler _ui = Add<InGameUIHandler> ();
		foreach (GameObject each in new[] { _ui.obj_VS, _ui.obj_Shop, _ui.obj_FreeCash, _ui.obj_Rate, _ui.obj_Share, _ui.obj_LC, _ui.obj_LF })
		{
			each.AddComponent<PopUpAnimationHandler> ();
		}
		_ui._Player.AddComponent<Animator> ();
		// The parent is built with field "", so it is named "obj_PlusButton.parent", is never
		// hidden and pulses from the first frame.
		_ui.obj_PlusButton.transform.parent = ((Component)Create (typeof (ButtonClickAnimation), "obj_PlusButton.parent", "")).transform;
		mController = _ui;
	}

	void BuildUpgrade ()
	{
		mHidden = new HashSet<string> { "mg_Store", "mg_Levelselect", "mg_Scroll", "mg_Vehicles", "mg_UAVehicles", "mg_UALevels", "mg_Btn75offer", "mg_LevelLocks" };
		Add<AdManager> ();
		Add<SoundsHandler> ();
		Add<LevelSelectionHandler> ();
		UpgradeManager _upgrade = Add<UpgradeManager> ();
		foreach (GameObject each in new[] { _upgrade.mg_Levelselect, _upgrade.mg_Upgrade, _upgrade.mg_Btns })
		{
			each.AddComponent<PageAnimHandler> ();
		}
		_upgrade.mg_BtnPrev.AddComponent<Image> ();
		_upgrade.mg_Stage.AddComponent<RotateObject> ().enabled = false;
		// A copy, so changes to the controller's costs leave StaticVariables._BuyCost as it was.
		_upgrade.mi_VehicleCost = (int[])StaticVariables._BuyCost.Clone ();
		_upgrade.mt_StPoint.position = new Vector3 (-10f, 0f, 0f);
		_upgrade.mt_EndPoint.position = new Vector3 (10f, 0f, 0f);
		_upgrade.mt_ShowcasePos.position = new Vector3 (0f, 0f, 2f);
		mController = _upgrade;
	}

	static VehicleController.CameraVal Preset (float distance, float height)
	{
		return new VehicleController.CameraVal { _fDistance = distance, _fHeight = height };
	}

	T Add<T> () where T : Component
	{
		return (T)Create (typeof (T), typeof (T).Name, "");
	}

	/// <summary>
	/// Makes an object with a component of the type for a field, its own fields filled. A scene's
	/// script, with no field, names its objects after their fields alone. Art is blank.
	/// </summary>
	UnityEngine.Object Create (Type type, string name, string field)
	{
		// Art types such as AudioClip or Sprite become bare instances, kept out of mObjects and
		// mToShow; they need a public parameterless constructor.
		if (!typeof (Component).IsAssignableFrom (type) && type != typeof (GameObject))
		{
			UnityEngine.Object _art = (UnityEngine.Object)Activator.CreateInstance (type);
			_art.name = name;
			return _art;
		}
		GameObject _object = new GameObject (name);
		// Inactive so the components added next do not Awake before Fill has set their fields.
		_object.SetActive (false);
		mObjects [name] = _object;
		if (!mHidden.Contains (field))
		{
			mToShow.Add (_object);
		}
		if (type == typeof (GameObject))
		{
			return _object;
		}
		// Every GameObject already has its Transform, so a Transform field reuses it instead of
		// adding a second.
		Component _component = type == typeof (Transform) ? _object.transform : _object.AddComponent (type);
		Fill (_component, field == "" ? "" : name + ".");
		return _component;
	}

	/// <summary>Gives each empty public object field of a script its own object, and each array one per vehicle, level or star.</summary>
	void Fill (Component component, string prefix)
	{
		foreach (FieldInfo each in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
		{
			Type _type = each.FieldType.IsArray ? each.FieldType.GetElementType () : each.FieldType;
			// Fields declared in UnityEngine types, such as Transform.parent, are skipped; filling
			// them would recurse without end, each Transform making a parent Transform.
			if (each.GetValue (component) != null || !typeof (UnityEngine.Object).IsAssignableFrom (_type) || each.DeclaringType.Namespace != null)
			{
				continue;
			}
			string _name = prefix + each.Name;
			if (!each.FieldType.IsArray)
			{
				each.SetValue (component, Create (_type, _name, each.Name));
				continue;
			}
			// Arrays whose name holds "Stars", such as LCStars, get 3 elements; all others get 15.
			Array _array = Array.CreateInstance (_type, each.Name.Contains ("Stars") ? 3 : ArrayLength);
			for (int i = 0; i < _array.Length; i++)
			{
				_array.SetValue (Create (_type, _name + "[" + i + "]", each.Name), i);
			}
			each.SetValue (component, _array);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for a name never built.
	/// </summary>
	public GameObject this [string name]
	{
		get { return mObjects [name]; }
	}

	/// <summary>
	/// Runs one input line, "Method arg..." or "name=value", then 6 s of frames, and returns what
	/// changed.
	/// </summary>
	public List<string> Run (string line)
	{
		// A null line, as Main's first call passes, yields no words, so only frames run.
		string[] _words = (line ?? "").Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (_words.Length == 1 && _words [0].Contains ('='))
		{
			Set (mController.GetType (), mController, _words [0]);
		}
		else if (_words.Length > 0)
		{
			Call (_words [0], _words.Skip (1).ToArray ());
		}
		// 6 s at 30 frames per second makes 180 frames, each with Time.deltaTime of 1/30 s times
		// Time.timeScale.
		for (int i = 0; i < SecondsPerLine * FramesPerSecond; i++)
		{
			Engine.Frame (1f / FramesPerSecond);
		}
		return Changes ();
	}

	void Call (string methodName, string[] args)
	{
		// Takes the first method of that name whose required count is at most, and total count at
		// least, the word count: Foo(int a, float b = 0) accepts one or two words.
		MethodInfo _method = mController.GetType ().GetMethods ().FirstOrDefault (m => m.Name == methodName
			&& m.GetParameters ().Length >= args.Length && m.GetParameters ().Count (p => !p.HasDefaultValue) <= args.Length);
		if (_method == null)
		{
			throw new ArgumentException ("no method " + methodName + " taking " + args.Length + " arguments");
		}
		object[] _values = _method.GetParameters ().Select ((p, i) => i >= args.Length ? p.DefaultValue
			: p.ParameterType == typeof (GameObject) ? this [args [i]] : Parse (p.ParameterType, args [i])).ToArray ();
		// Invoke wraps a thrown exception in TargetInvocationException, which is why Main prints
		// the InnerException message.
		object _result = _method.Invoke (mController, _values);
		// A coroutine method only builds its iterator; StartCoroutine runs it to its first yield
		// at once.
		if (_result is IEnumerator)
		{
			mController.StartCoroutine ((IEnumerator)_result);
		}
	}

	/// <summary>Sets a public field of the controller, or else of StaticVariables, from "name=value".</summary>
	static void Set (Type type, object target, string setting)
	{
		// Splitting at the first '=' keeps any later '=' in the value; a setting with no '='
		// throws IndexOutOfRangeException on _parts[1].
		string[] _parts = setting.Split ('=', 2);
		FieldInfo _field = type.GetField (_parts [0]) ?? typeof (StaticVariables).GetField (_parts [0]);
		if (_field == null)
		{
			throw new ArgumentException ("no field " + _parts [0]);
		}
		_field.SetValue (_field.IsStatic ? null : target, Parse (_field.FieldType, _parts [1]));
	}

	static object Parse (Type type, string text)
	{
		// Enums parse by member name; the rest use the invariant culture, so "1.5" reads the same
		// on any locale.
		return type.IsEnum ? Enum.Parse (type, text) : Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>What changed since the last call: the controller's objects shown or hidden, its texts, the state, the coins and the scene asked for.</summary>
	public List<string> Changes ()
	{
		Dictionary<string, string> _now = new Dictionary<string, string> ();
		foreach (FieldInfo each in mController.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Where (f => f.DeclaringType.Namespace == null))
		{
			object _value = each.GetValue (mController);
			// An Object array lists each element; any other value becomes one null item, which
			// neither check below reports.
			UnityEngine.Object[] _items = _value is UnityEngine.Object[] ? (UnityEngine.Object[])_value : new[] { _value as UnityEngine.Object };
			for (int i = 0; i < _items.Length; i++)
			{
				string _name = each.Name + (_value is Array ? "[" + i + "]" : "");
				if (_items [i] is Text)
				{
					_now [_name + " text"] = ((Text)_items [i]).text;
				}
				if (_items [i] is Component || _items [i] is GameObject)
				{
					_now [_name] = (_items [i] is GameObject ? (GameObject)_items [i] : ((Component)_items [i]).gameObject).activeSelf ? "on" : "off";
				}
			}
		}
		_now ["mGameState"] = StaticVariables.mGameState.ToString ();
		_now ["iTotalCoins"] = StaticVariables.iTotalCoins.ToString ();
		// Null until LoadScene is called, and null values are dropped below, so nothing is
		// reported before then.
		_now ["scene asked"] = SceneManager.sceneAsked == null ? null : SceneManager.sceneAsked + ", str_SceneToLoad " + StaticVariables.str_SceneToLoad;
		// With mSeen holding iTotalCoins "0" and now "500", this adds "iTotalCoins: 500"; a key
		// that disappears is never reported.
		List<string> _changes = _now.Where (p => p.Value != null && (!mSeen.TryGetValue (p.Key, out string seen) || seen != p.Value))
			.Select (p => p.Key + ": " + p.Value).ToList ();
		mSeen = _now;
		return _changes;
	}
}

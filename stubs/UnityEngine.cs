// Stand-in for the Unity engine: not the engine, only the members that this project's scripts
// call, and a frame loop that calls their messages as the engine does. Nothing is drawn or heard.
// Positions are not composed through parents, so a local position is the position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object obj)
		{
			return !ReferenceEquals (obj, null) && !obj.destroyed;
		}

		/// <summary>
		/// Unity delays destruction until after the current frame's updates and sends OnDisable and
		/// OnDestroy; this stub destroys at once, removes a component from its object's list, and
		/// sends neither.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (!obj)
			{
				return;
			}
			if (obj is Component)
			{
				((Component)obj).gameObject.components.Remove ((Component)obj);
			}
			else if (obj is GameObject)
			{
				((GameObject)obj).SetActive (false);
			}
			obj.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		bool mb_Active = true;
		public Transform transform;

		public GameObject (string _name = "GameObject")
		{
			name = _name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return mb_Active; } }

		public void SetActive (bool value)
		{
			if (mb_Active == value)
			{
				return;
			}
			mb_Active = value;
			foreach (Behaviour each in components.OfType<Behaviour> ().ToList ())
			{
				if (value)
				{
					each.Wake ();
				}
				else if (each.enabled && each.awoken)
				{
					Engine.Send (each, "OnDisable");
				}
			}
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component AddComponent (Type type)
		{
			Component _new = (Component)Activator.CreateInstance (type);
			_new.gameObject = this;
			_new.name = name;
			components.Add (_new);
			if (mb_Active && _new is Behaviour)
			{
				((Behaviour)_new).Wake ();
			}
			return _new;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public void SendMessage (string methodName, object value)
		{
			foreach (Component each in components.ToList ())
			{
				Engine.Send (each, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;
		public Transform parent;

		public Quaternion rotation
		{
			get { return new Quaternion { eulerAngles = localEulerAngles }; }
			set { localEulerAngles = value.eulerAngles; }
		}
	}

	public class Behaviour : Component
	{
		bool mb_Enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return mb_Enabled; }
			set
			{
				if (mb_Enabled != value)
				{
					mb_Enabled = value;
					if (awoken && gameObject.activeSelf)
					{
						Engine.Send (this, value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		internal void Wake ()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Send (this, "Awake");
			}
			if (mb_Enabled)
			{
				Engine.Send (this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message)
		{
			Debug.Log (message);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Timer { owner = this, method = methodName, at = Time.time + time });
		}

		public void StartCoroutine (IEnumerator routine)
		{
			// Unity does not start a coroutine on an inactive object and logs an error; this stub
			// runs it to its first yield at once, and Frame drops it on the next frame.
			Engine.Step (new Engine.Routine { owner = this, it = routine });
		}
	}

	/// <summary>The engine's part: keeps the scene's objects and runs their frames.</summary>
	public static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float at; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float at; public int frame; }

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Timer> invokes = new List<Timer> ();
		static List<Routine> routines = new List<Routine> ();
		static int frameCount;

		/// <summary>Forgets the scene before, as loading another scene does.</summary>
		public static void Clear ()
		{
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
		}

		/// <summary>Runs one frame of frameTime seconds, scaled by Time.timeScale.</summary>
		public static void Frame (float frameTime)
		{
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour each in Live ().Where (b => !b.started))
			{
				each.started = true;
				Send (each, "Start");
			}
			foreach (Behaviour each in Live ())
			{
				Send (each, "Update");
			}
			foreach (Timer each in invokes.Where (t => t.at <= Time.time).ToList ())
			{
				invokes.Remove (each);
				if (each.owner)
				{
					Send (each.owner, each.method);
				}
			}
			foreach (Routine each in routines.ToList ())
			{
				routines.Remove (each);
				if (!each.owner || !each.owner.gameObject.activeSelf)
				{
					continue;
				}
				if (frameCount > each.frame && Time.time >= each.at)
				{
					Step (each);
				}
				else
				{
					routines.Add (each);
				}
			}
			foreach (Behaviour each in Live ())
			{
				Send (each, "LateUpdate");
			}
		}

		static List<Behaviour> Live ()
		{
			return objects.Where (o => o.activeSelf && !o.destroyed).SelectMany (o => o.components.OfType<Behaviour> ())
				.Where (b => b.enabled && b.awoken).ToList ();
		}

		internal static void Step (Routine routine)
		{
			if (!routine.it.MoveNext ())
			{
				return;
			}
			WaitForSeconds _wait = routine.it.Current as WaitForSeconds;
			routine.at = Time.time + (_wait == null ? 0f : _wait.seconds);
			routine.frame = frameCount;
			routines.Add (routine);
		}

		/// <summary>Calls a message by name, private or not, as the engine does; absent ones are skipped.</summary>
		internal static void Send (object target, string methodName, params object[] args)
		{
			MethodInfo _method = target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (_method != null)
			{
				_method.Invoke (target, _method.GetParameters ().Length == 0 ? null : args);
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }

		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public override string ToString ()
		{
			// Unity prints each part with a fixed number of decimals; this stub prints the full
			// float in the current culture.
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	/// <summary>Holds a rotation as Euler angles.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float _r, float _g, float _b, float _a)
		{
			r = _r;
			g = _g;
			b = _b;
			a = _a;
		}
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Animator : Behaviour
	{
		public void SetTrigger (string triggerName)
		{
			Debug.Log (name + " animator: " + triggerName);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		/// <summary>
		/// Unity clears isPlaying when a non-looping clip ends; this stub never clears it.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
		}

		public void PlayOneShot (AudioClip oneShot)
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random ();

		public static int Range (int min, int max)
		{
			return sRandom.Next (min, max);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public static int CeilToInt (float f)
		{
			return (int)Math.Ceiling (f);
		}

		public static float Sin (float f)
		{
			return (float)Math.Sin (f);
		}

		public static float Cos (float f)
		{
			return (float)Math.Cos (f);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues = new Dictionary<string, object> ();

		public static int GetInt (string key) { return sValues.TryGetValue (key, out object v) ? (int)v : 0; }
		public static void SetInt (string key, int value) { sValues[key] = value; }
		public static string GetString (string key) { return sValues.TryGetValue (key, out object v) ? (string)v : ""; }
		public static void SetString (string key, string value) { sValues[key] = value; }
		public static void DeleteAll () { sValues.Clear (); }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float _seconds)
		{
			seconds = _seconds;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = new Color (1f, 1f, 1f, 1f);
		public float fillAmount = 1f;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene last asked for. Nothing is loaded.</summary>
		public static string sceneAsked;

		public static void LoadScene (string sceneName)
		{
			sceneAsked = sceneName;
		}
	}
}

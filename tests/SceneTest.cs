using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's state is static, as in the engine, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts each test from the game's first state, and runs its scene through the host.</summary>
public abstract class SceneTest
{
	static readonly Dictionary<FieldInfo, object> sFirstState = typeof (StaticVariables).Assembly.GetTypes ()
		.SelectMany (t => t.GetFields (BindingFlags.Public | BindingFlags.Static))
		.Where (f => !f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof (string)))
		.ToDictionary (f => f, f => f.GetValue (null));

	protected Scene mScene;

	protected SceneTest ()
	{
		foreach (KeyValuePair<FieldInfo, object> each in sFirstState)
		{
			each.Key.SetValue (null, each.Value);
		}
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>Builds the scene, runs its first 6 s and returns what the game logged.</summary>
	protected string Open (string sceneName, params string[] settings)
	{
		return Logged (() =>
		{
			mScene = Scene.Build (sceneName, settings);
			mScene.Run (null);
		});
	}

	/// <summary>Runs the lines and returns what the game logged.</summary>
	protected string Run (params string[] lines)
	{
		return Logged (() =>
		{
			foreach (string each in lines)
			{
				mScene.Run (each);
			}
		});
	}

	static string Logged (Action action)
	{
		StringWriter _log = new StringWriter ();
		TextWriter _console = Console.Out;
		Console.SetOut (_log);
		try
		{
			action ();
		}
		finally
		{
			Console.SetOut (_console);
		}
		return _log.ToString ();
	}

	protected static void Frames (float seconds)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			Engine.Frame (1f / 30);
		}
	}
}

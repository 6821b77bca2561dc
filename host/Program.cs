using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The start: builds a scene, then runs each line read on standard input, printing the log lines
/// as they come and what each line changed.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine ("usage: dotnet run --project host -- InGame|Upgrade [name=value ...]");
			return 2;
		}
		try
		{
			Scene _scene = Scene.Build (args [0], args.Skip (1).ToArray ());
			Print (_scene.Run (null));
			string _line;
			while ((_line = Console.ReadLine ()) != null)
			{
				Console.WriteLine ("> " + _line);
				try
				{
					Print (_scene.Run (_line));
				}
				catch (Exception e)
				{
					Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
				}
			}
			return 0;
		}
		catch (Exception e)
		{
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			return 1;
		}
	}

	static void Print (List<string> changes)
	{
		foreach (string each in changes)
		{
			Console.WriteLine ("  " + each);
		}
	}
}

// The start: does Unity's part for the game. Starts the game server stand-in, loads the
// placeholder scene, runs the frame loop and turns typed commands into a finger's touches:
// tap NAME|PATH, hold NAME SECONDS, drag SLIDER VALUE, type TEXT, cancel, key K, wait SECONDS,
// show, quit. The screen is printed after each command; Debug.Log goes to standard error.
using System;
using System.Globalization;
using UnityEngine;

class Program
{
	static void Main()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Start());
		Player.LoadScene();
		Player.Run(1f);
		Console.WriteLine(Player.Screen());
		for (string line; (line = Console.ReadLine()) != null; )
		{
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			string error = null;
			try
			{
				switch (words[0])
				{
					case "": continue;
					case "quit": return;
					case "show": break;
					case "tap": error = Player.Tap(arg); break;
					case "hold": error = Player.Hold(Head(arg), Last(arg)); break;
					case "drag": error = Player.Drag(Head(arg), Last(arg)); break;
					case "type": error = Player.Type(arg); break;
					case "cancel": error = Player.Cancel(); break;
					case "key": error = Player.Key(arg); break;
					case "wait": Player.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
					default: error = "unknown command: " + words[0]; break;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			if (error != null)
			{
				Console.WriteLine("error: " + error);
			}
			Console.WriteLine(Player.Screen());
		}
	}

	/// <summary>
	/// The name before the last word (names may hold spaces), and the last word as a number.
	/// </summary>
	static string Head(string arg)
	{
		if (arg.IndexOf(' ') < 0)
		{
			throw new FormatException("expected a name and a number");
		}
		return arg.Substring(0, arg.LastIndexOf(' ')).Trim();
	}

	static float Last(string arg)
	{
		return float.Parse(arg.Substring(arg.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture);
	}
}

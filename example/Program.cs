// The example player: loads the game's scenes and plays them from commands on standard input, one a line.
using System;
using System.Globalization;
using UnityStandIn;

static class Program
{
	static void Main()
	{
		SceneList.Register();
		Player.Start("LoadingScene");
		string line;
		// Commands are read until input ends or a quit line arrives. Blank lines are skipped
		// without an echo, and RemoveEmptyEntries collapses runs of spaces in the echoed line.
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + string.Join(" ", words));
			if (words[0] == "quit") break;
			Run(words);
		}
	}

	static void Run(string[] words)
	{
		string name = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			// A wait without a readable number waits 1. The press index truncates, so 2.7 becomes
			// 2.
			case "wait": Player.Wait(Number(words, 1, 1)); break;
			case "tap": Player.Tap(); break;
			case "press": if (!Player.Press(name, (int)Number(words, 2, 0))) Console.WriteLine("no active button named " + name); break;
			case "drag": if (!Player.Drag(name, Number(words, 2, 0))) Console.WriteLine("no active object named " + name); break;
			// Words after the method are joined with single spaces into one argument: send Hero0
			// Say hello world passes hello world. With no fourth word the argument is null.
			case "send":
				if (words.Length < 3) Console.WriteLine("send needs OBJECT METHOD [ARG]");
				else if (!Player.Send(name, words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null)) Console.WriteLine("no active object named " + name);
				break;
			case "pause": Player.Pause(true); break;
			case "resume": Player.Pause(false); break;
			case "screen": foreach (string l in Player.ScreenLines()) Console.WriteLine(l); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	/// <summary>
	/// Invariant culture reads 0.5 the same under any system locale. A missing or unreadable word
	/// gives the fallback.
	/// </summary>
	static float Number(string[] words, int i, float fallback) =>
		words.Length > i && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : fallback;
}

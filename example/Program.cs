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
		while ((line = Console.ReadLine()) != null)
		{
			string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			Console.WriteLine("> " + string.Join(" ", a));
			if (a[0] == "quit") break;
			Run(a);
		}
	}

	static void Run(string[] a)
	{
		string name = a.Length > 1 ? a[1] : "";
		switch (a[0])
		{
			case "wait": Player.Wait(Number(a, 1, 1)); break;
			case "tap": Player.Tap(); break;
			case "press": if (!Player.Press(name, (int)Number(a, 2, 0))) Console.WriteLine("no active button named " + name); break;
			case "drag": if (!Player.Drag(name, Number(a, 2, 0))) Console.WriteLine("no active object named " + name); break;
			case "send":
				if (a.Length < 3) Console.WriteLine("send needs OBJECT METHOD [ARG]");
				else if (!Player.Send(name, a[2], a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : null)) Console.WriteLine("no active object named " + name);
				break;
			case "pause": Player.Pause(true); break;
			case "resume": Player.Pause(false); break;
			case "screen": foreach (string l in Player.ScreenLines()) Console.WriteLine(l); break;
			default: Console.WriteLine("unknown command: " + a[0]); break;
		}
	}

	static float Number(string[] a, int i, float fallback) =>
		a.Length > i && float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : fallback;
}

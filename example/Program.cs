// The console's side of the example: one command a line on standard input, the screen after each.
using System;
using UnityEngine;

public static class Program {
	public static void Main (string[] args) {
		Game.Start (args);
		Console.WriteLine (Game.Screen ());
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			if (!Game.Command (line))
				Console.WriteLine ("not a command, skipped: " + line);
			Console.WriteLine (Game.Screen ());
		}
	}
}

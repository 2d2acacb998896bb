// The start: does the Unity player's part for the game's scripts. It registers the scenes, loads the
// first, runs the player loop in real time and reads one typed command a line from standard input
// (click NAME, tap, rclick, guiclick X Y, key NAME, wait SECONDS, show, quit); what the engine prints goes to
// standard output.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		Scenes.RegisterAll ();
		Host.LoadScene ("start");
		BlockingCollection<string> lines = new BlockingCollection<string> ();
		Thread reader = new Thread (() => {
			string line;
			while ((line = Console.ReadLine ()) != null) lines.Add (line);
			lines.CompleteAdding ();
		});
		reader.IsBackground = true;
		reader.Start ();
		while (!Host.quit) {
			string line;
			if (lines.TryTake (out line)) {
				if (!Driver.Execute (line)) break;
			} else if (lines.IsCompleted) {
				break;
			} else {
				Host.Frame ();
			}
		}
		return 0;
	}
}

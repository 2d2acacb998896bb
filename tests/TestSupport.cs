// What every test shares: a fresh engine, fresh prefs in a temp file, the start's scenes registered.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	readonly string prefs = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid ().ToString ("N") + ".txt");

	protected SceneTest ()
	{
		Host.Reset ();
		Host.fixedStep = true;
		Host.output = TextWriter.Null;
		Host.PlayerPrefsPath = prefs;
		Scenes.RegisterAll ();
	}

	/// <summary>Loads a scene through the start's own builder and runs its first frame.</summary>
	protected void Load (string scene)
	{
		Host.LoadScene (scene);
		Host.Frame ();
	}

	protected static bool Printed (string text) { return Host.printed.Exists (l => l.Contains (text)); }

	/// <summary>Runs frames until the condition holds, failing after the given seconds of play.</summary>
	protected static void Until (Func<bool> condition, float seconds, string what)
	{
		Assert.True (Host.RunUntil (condition, (int)(seconds * 60)), what);
	}

	/// <summary>For the scripts' own Stopwatch waits, which count wall time: runs frames a 60th of a second of wall
	/// time apart until the condition holds, failing once the seconds have passed both on the wall clock and in play.</summary>
	protected static void UntilRealTime (Func<bool> condition, float seconds, string what)
	{
		Stopwatch clock = Stopwatch.StartNew ();
		for (int frame = 1; !condition (); frame++) {
			Assert.False (clock.Elapsed.TotalSeconds >= seconds && frame > seconds * 60, what);
			Host.Frame ();
			long ahead = frame * 1000L / 60 - clock.ElapsedMilliseconds;
			if (ahead > 0) Thread.Sleep ((int)ahead);
		}
	}

	public void Dispose ()
	{
		Host.Reset ();
		Host.output = Console.Out;
		File.Delete (prefs);
	}
}

// Stand-in for the HOTween tween engine (Holoville.HOTween): HOTween.To starts a tween on a
// Transform; the tweens are advanced each frame in game time by a hidden runner object of their own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<Tween> tweens = new List<Tween> ();
		static HOTweenRunner runner;

		/// <summary>
		/// Starts a tween that moves each property named in <paramref name="parms"/> on
		/// <paramref name="target"/> to its end value over <paramref name="duration"/> seconds of
		/// game time, after the delay.
		/// </summary>
		public static void To (Transform target, float duration, TweenParms parms)
		{
			if (parms == null)
				throw new ArgumentNullException ("parms");
			EnsureRunner ();
			tweens.Add (new Tween (target, duration, parms));
		}

		static void EnsureRunner ()
		{
			// A runner destroyed with the whole scene graph (for example between tests) compares
			// equal to null; its old tweens belong to that graph and are dropped with it.
			if (runner != null)
				return;
			tweens.Clear ();
			GameObject go = new GameObject ("HOTween");
			UnityEngine.Object.DontDestroyOnLoad (go);
			runner = go.AddComponent<HOTweenRunner> ();
		}

		/// <summary>Advances every running tween by the frame's game time.</summary>
		internal static void Advance (float deltaTime)
		{
			// Callbacks may start new tweens, so the pass runs over a snapshot; the new ones
			// start moving on the next frame.
			Tween[] running = tweens.ToArray ();
			foreach (Tween tween in running) {
				if (tween.Step (deltaTime))
					tweens.Remove (tween);
			}
		}

		/// <summary>Ends a tween before its callbacks run.</summary>
		internal static void Remove (Tween tween)
		{
			tweens.Remove (tween);
		}
	}

	/// <summary>The hidden component whose Update drives all tweens.</summary>
	internal class HOTweenRunner : MonoBehaviour
	{
		void Update ()
		{
			HOTween.Advance (Time.deltaTime);
		}
	}
}

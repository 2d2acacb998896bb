// Stand-in for the HOTween tween engine (Holoville.HOTween): one running tween, which waits its
// delay, reads its start values, eases each property to its end value and fires its callbacks.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	internal class Tween
	{
		readonly Transform target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<Vector3> startValues = new List<Vector3> ();
		float time;
		bool started;

		internal Tween (Transform target, float duration, TweenParms parms)
		{
			foreach (KeyValuePair<string, object> prop in parms.props) {
				if (prop.Key != "position" && prop.Key != "localScale")
					throw new ArgumentException ("HOTween stand-in: unknown property " + prop.Key);
				if (!(prop.Value is Vector3))
					throw new ArgumentException ("HOTween stand-in: " + prop.Key + " needs a Vector3 end value");
			}
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		/// <summary>Moves the tween on by deltaTime; true when it has ended.</summary>
		internal bool Step (float deltaTime)
		{
			// A destroyed target ends the tween silently.
			if (target == null)
				return true;

			time += deltaTime;
			if (!started) {
				if (time < parms.delay)
					return false;
				started = true;
				foreach (KeyValuePair<string, object> prop in parms.props)
					startValues.Add (Get (prop.Key));
				if (parms.onPlay != null)
					parms.onPlay ();
				if (target == null)
					return true;
			}

			float t = duration > 0f ? (time - parms.delay) / duration : 1f;
			if (t > 1f)
				t = 1f;
			float e = Ease.Evaluate (parms.ease, t);
			for (int i = 0; i < parms.props.Count; i++) {
				Vector3 from = startValues[i];
				Vector3 to = (Vector3)parms.props[i].Value;
				Set (parms.props[i].Key, from + (to - from) * e);
			}
			if (t < 1f)
				return false;

			// The tween is taken off the list before its callback, which may start new tweens.
			HOTween.Remove (this);
			if (parms.onComplete != null)
				parms.onComplete ();
			if (parms.onCompleteWParms != null)
				parms.onCompleteWParms (new TweenEvent (parms.onCompleteParms));
			return true;
		}

		Vector3 Get (string name)
		{
			return name == "position" ? target.position : target.localScale;
		}

		void Set (string name, Vector3 value)
		{
			if (name == "position")
				target.position = value;
			else
				target.localScale = value;
		}
	}
}

// Stand-in for the HOTween tween engine (Holoville.HOTween): the chainable tween settings
// (end values by property name, ease, delay, play and complete callbacks).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>> ();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal TweenDelegate.TweenCallback onPlay;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;

		/// <summary>Tweens the property <paramref name="propName"/> ("position" or "localScale") to <paramref name="endValue"/>.</summary>
		public TweenParms Prop (string propName, object endValue)
		{
			props.Add (new KeyValuePair<string, object> (propName, endValue));
			return this;
		}

		public TweenParms Ease (EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Delay (float seconds)
		{
			delay = seconds;
			return this;
		}

		public TweenParms OnPlay (TweenDelegate.TweenCallback function)
		{
			onPlay = function;
			return this;
		}

		public TweenParms OnComplete (TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}

		public TweenParms OnComplete (TweenDelegate.TweenCallbackWParms function, params object[] funcParms)
		{
			onCompleteWParms = function;
			onCompleteParms = funcParms;
			return this;
		}
	}
}

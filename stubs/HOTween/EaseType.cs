// Stand-in for the HOTween tween engine (Holoville.HOTween): the ease curves the scripts name,
// plus EaseOutQuad, the ease used when none is given.
using System;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		EaseOutQuad,
		EaseOutSine,
		EaseOutCubic,
		EaseOutBack,
		EaseOutBounce
	}

	internal static class Ease
	{
		/// <summary>Eased progress for linear progress t in [0, 1] (0 at 0, 1 at 1).</summary>
		internal static float Evaluate (EaseType ease, float t)
		{
			switch (ease) {
			case EaseType.EaseOutSine:
				return (float)Math.Sin (t * Math.PI / 2.0);
			case EaseType.EaseOutCubic:
				t -= 1f;
				return t * t * t + 1f;
			case EaseType.EaseOutBack:
				const float overshoot = 1.70158f;
				t -= 1f;
				return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
			case EaseType.EaseOutBounce:
				return Bounce (t);
			default:
				return t * (2f - t);
			}
		}

		// Four falling parabolas, each bounce lower than the one before.
		static float Bounce (float t)
		{
			const float k = 7.5625f;
			const float d = 2.75f;
			if (t < 1f / d)
				return k * t * t;
			if (t < 2f / d) {
				t -= 1.5f / d;
				return k * t * t + 0.75f;
			}
			if (t < 2.5f / d) {
				t -= 2.25f / d;
				return k * t * t + 0.9375f;
			}
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}
	}
}

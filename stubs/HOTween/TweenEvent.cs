// Stand-in for the HOTween tween engine (Holoville.HOTween.Core): what an OnComplete callback
// with parameters receives; parms holds the object[] given to OnComplete.
namespace Holoville.HOTween.Core
{
	public class TweenEvent
	{
		public readonly object[] parms;

		internal TweenEvent (object[] parms)
		{
			this.parms = parms;
		}
	}
}

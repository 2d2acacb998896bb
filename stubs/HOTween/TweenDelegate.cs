// Stand-in for the HOTween tween engine (Holoville.HOTween.Core): the callback types for OnPlay
// and OnComplete.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback ();

		public delegate void TweenCallbackWParms (TweenEvent callbackData);
	}
}

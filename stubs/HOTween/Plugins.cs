// Stand-in for the HOTween tween engine (Holoville.HOTween.Plugins): the scripts only import this
// namespace, so it holds one empty placeholder type.
namespace Holoville.HOTween.Plugins
{
	public static class PluginsPlaceholder
	{
	}
}

// Stand-in for the Facebook SDK for Unity (Facebook.MiniJSON): the scripts only import this
// namespace, so it holds one empty placeholder type.
namespace Facebook.MiniJSON
{
	public static class MiniJSONPlaceholder
	{
	}
}

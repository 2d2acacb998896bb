// Stand-in for the Google Play Games plugin (GooglePlayGames.OurUtils, GooglePlayGames.Native):
// the scripts only import these namespaces, so each holds one empty placeholder type.
namespace GooglePlayGames.OurUtils
{
	public static class OurUtilsPlaceholder
	{
	}
}

namespace GooglePlayGames.Native
{
	public static class NativePlaceholder
	{
	}
}

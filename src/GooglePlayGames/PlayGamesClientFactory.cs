using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native;

namespace GooglePlayGames
{
	/// <summary>
	/// Responsible for constructing clients that know how to talk to Google Play Games on this platform.
	/// </summary>
	internal class PlayGamesClientFactory
	{
		/// <summary>
		/// Returns a DummyClient whether or not the game runs in the editor, so every platform gets
		/// the same client.
		/// </summary>
		internal static IPlayGamesClient GetPlatformPlayGamesClient()
		{
            GooglePlayGames.BasicApi.DummyClient dummyClient = new GooglePlayGames.BasicApi.DummyClient();

            if(UnityEngine.Application.isEditor)
                return dummyClient;

            return dummyClient;
		}
	}
}

// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi): the client interface and
// the dummy client that PlayGamesClientFactory hands out; the client talks to no service.
namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
	}

	public class DummyClient : IPlayGamesClient
	{
	}
}

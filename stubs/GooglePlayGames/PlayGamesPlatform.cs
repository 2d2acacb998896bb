// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): the platform is
// never signed in here, and its UIs show nothing.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public bool IsAuthenticated ()
		{
			return false;
		}

		public void ShowAchievementsUI ()
		{
			Debug.Log ("PlayGamesPlatform: not signed in, no achievements UI");
		}

		public void ShowLeaderboardUI ()
		{
			Debug.Log ("PlayGamesPlatform: not signed in, no leaderboard UI");
		}
	}
}

// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a sign-in stand-in
// that is never signed in; Authenticate and ReportScore answer false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
		void ReportScore (long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class NoSignIn : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate (Action<bool> callback) { callback (false); }
			public void ShowAchievementsUI () { }
			public void ShowLeaderboardUI () { }
			public void ReportScore (long score, string board, Action<bool> callback) { callback (false); }
		}

		/// <summary>
		/// Active starts as this never-signed-in platform in this stub, while Unity picks a
		/// platform implementation by default, such as Game Center on iOS.
		/// </summary>
		public static ISocialPlatform Active { get; set; } = new NoSignIn ();
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
	}
}

// Stand-in for the Facebook SDK for Unity (FB): sign-in and the Graph API kept in memory. Login
// signs in one local player; API answers from a store built from what was posted (scores per
// player, uploaded photos). Callbacks run synchronously.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public delegate void InitDelegate ();

public delegate void HideUnityDelegate (bool isGameShown);

public delegate void FacebookDelegate (FBResult result);

public static class FB
{
	const string LocalUserId = "100000000000001";
	const string LocalUserName = "Local Player";

	class Player
	{
		internal string Name;
		internal int Score;
	}

	class Photo
	{
		internal Dictionary<string, string> Fields;
		internal Dictionary<string, byte[]> Files;
	}

	// Players who have a score, by user id, in the order they first posted.
	static readonly Dictionary<string, Player> scores = new Dictionary<string, Player> ();
	static readonly List<Photo> photos = new List<Photo> ();
	static int nextFriendId = 1;
	static string nextError;

	public static bool IsLoggedIn { get; private set; }

	/// <summary>Initialises the SDK and calls onInitComplete at once.</summary>
	public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null)
			onInitComplete ();
	}

	/// <summary>Signs in the local player and calls back with the session.</summary>
	public static void Login (string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		Answer (callback, JsonSerializer.Serialize (new { is_logged_in = true, user_id = LocalUserId }), null);
	}

	/// <summary>A Graph API call with form fields (the score post) or none.</summary>
	public static void API (string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		Dictionary<string, string> fields = formData ?? new Dictionary<string, string> ();
		Request (query, method, callback, fields, new Dictionary<string, byte[]> ());
	}

	/// <summary>A Graph API call with a form that may carry files (the photo upload).</summary>
	public static void API (string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm form)
	{
		Dictionary<string, string> fields = form != null && form.fields != null ? form.fields : new Dictionary<string, string> ();
		Dictionary<string, byte[]> files = form != null && form.binaryData != null ? form.binaryData : new Dictionary<string, byte[]> ();
		Request (query, method, callback, fields, files);
	}

	public static class Canvas
	{
		/// <summary>There is no canvas here: does nothing.</summary>
		public static void SetAspectRatio (int width, int height, FacebookDelegate callback = null)
		{
		}
	}

	static void Request (string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> fields, Dictionary<string, byte[]> files)
	{
		if (nextError != null) {
			string error = nextError;
			nextError = null;
			Answer (callback, null, error);
			return;
		}

		string path = query ?? string.Empty;
		int question = path.IndexOf ('?');
		if (question >= 0)
			path = path.Substring (0, question);
		string[] parts = path.Trim ('/').Split ('/');

		if (parts.Length == 2 && parts[1] == "scores") {
			if (parts[0] == "me") {
				if (!IsLoggedIn) {
					Answer (callback, null, "(#102) A user access token is required for /me/scores");
					return;
				}
				if (method == Facebook.HttpMethod.GET) {
					Answer (callback, ScoresJson (scores.Where (p => p.Key == LocalUserId).Select (p => p.Value)), null);
					return;
				}
				if (method == Facebook.HttpMethod.POST) {
					string text;
					int score;
					if (!fields.TryGetValue ("score", out text) || !int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) {
						Answer (callback, null, "(#100) The parameter score is required");
						return;
					}
					scores[LocalUserId] = new Player { Name = LocalUserName, Score = score };
					Answer (callback, "true", null);
					return;
				}
			} else if (parts[0].Length > 0 && method == Facebook.HttpMethod.GET) {
				// The app's scores: every stored player, highest first.
				Answer (callback, ScoresJson (scores.Values.OrderByDescending (p => p.Score)), null);
				return;
			}
		} else if (parts.Length == 2 && parts[0] == "me" && parts[1] == "photos" && method == Facebook.HttpMethod.POST) {
			if (!IsLoggedIn) {
				Answer (callback, null, "(#102) A user access token is required for /me/photos");
				return;
			}
			if (files.Count == 0) {
				Answer (callback, null, "(#324) Requires upload file");
				return;
			}
			photos.Add (new Photo {
				Fields = new Dictionary<string, string> (fields),
				Files = files.ToDictionary (f => f.Key, f => (byte[])f.Value.Clone ())
			});
			Answer (callback, JsonSerializer.Serialize (new { id = PhotoId (photos.Count) }), null);
			return;
		}
		Answer (callback, null, "(#803) Unknown path or method: " + method + " " + query);
	}

	static string ScoresJson (IEnumerable<Player> players)
	{
		return JsonSerializer.Serialize (new {
			data = players.Select (p => new { score = p.Score, user = new { name = p.Name } }).ToArray ()
		});
	}

	static string PhotoId (int number)
	{
		return "500000000000" + number.ToString (CultureInfo.InvariantCulture);
	}

	static void Answer (FacebookDelegate callback, string text, string error)
	{
		if (callback != null)
			callback (new FBResult (text, error));
	}

	/// <summary>For tests: signs out and forgets every score and upload.</summary>
	public static void ResetForTests ()
	{
		IsLoggedIn = false;
		scores.Clear ();
		photos.Clear ();
		nextFriendId = 1;
		nextError = null;
	}

	/// <summary>For tests: stores a friend's score, listed by GET /{appId}/scores/.</summary>
	public static void AddFriendScoreForTests (string name, int score)
	{
		scores["friend-" + nextFriendId.ToString (CultureInfo.InvariantCulture)] = new Player { Name = name, Score = score };
		nextFriendId++;
	}

	/// <summary>For tests: the next API call answers with this error instead of its result.</summary>
	public static void FailNextCallForTests (string error)
	{
		nextError = error;
	}

	/// <summary>For tests: the file bytes of the last photo uploaded, or null when none was.</summary>
	public static byte[] LastPhotoForTests {
		get { return photos.Count == 0 ? null : photos[photos.Count - 1].Files.Values.First (); }
	}
}

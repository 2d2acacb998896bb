// Stand-in for the Facebook SDK for Unity (FBResult): the answer handed to a callback; Error is
// null on success, Text holds the JSON answer.
using UnityEngine;

public class FBResult
{
	internal FBResult (string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Error { get; private set; }

	public string Text { get; private set; }

	/// <summary>Only picture queries carry a texture; the stand-in serves none.</summary>
	public Texture2D Texture {
		get { return null; }
	}
}

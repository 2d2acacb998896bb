// Scene 3, "stargazers_scene": the ball's bubble pops, a big bubble is shot at the ball, the error info pops,
// then the game (s1) loads.
using UnityEngine;

/// <summary>
/// Builds the stargazers scene: a background with three star layers and a constellation image, a
/// big bubble below the screen, a hidden info group and the ball, then gives them all to the ball's
/// AnimationStargazerHubbleScript, which runs the scene from then on. Pops gives an object an
/// AudioSource and returns four pop clips through out parameters.
/// </summary>
public static class StargazersScene
{
	public static void Build ()
	{
		Camera camera = Kit.Camera ("Main Camera", 0, 0, 5, "MainCamera");

		GameObject background = Kit.Make ("Background", null, 0, 0, 10);
		Kit.Art (background, 20, 12);
		Transform[] stars = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// The star layers sit at z 9, 8 and 7, between the background at 10 and the
			// constellations at 6.
			stars [i] = Kit.Make ("BgStars" + (i + 1), null, 0, 0, 9 - i).transform;
			Kit.Art (stars [i].gameObject, 20, 12);
		}
		GameObject constelations = Kit.Make ("StarsConstelations", null, 0, 0, 6);
		Kit.Art (constelations, 8, 5);

		// The big bubble starts at y -7 with gravity off, so it stays put until a force or script
		// moves it.
		GameObject bigBubble = Kit.Make ("BigBubble", null, 0, -7);
		Kit.Art (bigBubble, 2, 2);
		bigBubble.AddComponent<CircleCollider2D> ().radius = 1;
		bigBubble.AddComponent<Rigidbody2D> ().gravityScale = 0;
		BigBubblesStargazersScript big = bigBubble.AddComponent<BigBubblesStargazersScript> ();

		GameObject info = Kit.Make ("RebootInfoGroup", null, 0, 0, -1);
		Kit.Art (info, 6, 4);
		info.transform.localScale = Vector3.zero;
		AnimationGlassBubbleScript infoScript = info.AddComponent<AnimationGlassBubbleScript> ();
		// Scale zero and startOnAwake false: the info group does not pop on its own; the ball's
		// script holds it as rebootInfoGroup.
		infoScript.startOnAwake = false;
		Pops (info, out infoScript.audioPop1, out infoScript.audioPop2, out infoScript.audioPop3, out infoScript.audioPop4);

		GameObject group = Kit.Make ("HubbleGroup", null, 0, 1);
		GameObject hubble = Kit.Make ("Hubble", group.transform, 0, 0);
		Kit.Art (hubble, 1, 1);
		hubble.transform.localScale = Vector3.zero;
		hubble.AddComponent<CircleCollider2D> ().radius = 0.5f;
		hubble.AddComponent<Rigidbody2D> ().gravityScale = 0;
		AnimationStargazerHubbleScript script = hubble.AddComponent<AnimationStargazerHubbleScript> ();
		Pops (hubble, out script.audioPop1, out script.audioPop2, out script.audioPop3, out script.audioPop4);
		script.camera = camera;
		script.rebootInfoGroup = infoScript;
		script.bigBubble = big;
		script.background = background.transform;
		script.bgStars1 = stars [0];
		script.bgStars2 = stars [1];
		script.bgStars3 = stars [2];
		script.starsConstelations = constelations;
	}

	static void Pops (GameObject go, out AudioClip pop1, out AudioClip pop2, out AudioClip pop3, out AudioClip pop4)
	{
		go.AddComponent<AudioSource> ();
		pop1 = Kit.Clip ("pop1", 0.3f);
		pop2 = Kit.Clip ("pop2", 0.3f);
		pop3 = Kit.Clip ("pop3", 0.3f);
		pop4 = Kit.Clip ("pop4", 0.3f);
	}
}

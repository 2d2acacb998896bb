// Scene 0, "start": the intro that cross-fades the two hamster sprites, then opens the main menu.
using UnityEngine;

public static class StartScene
{
	public static void Build ()
	{
		Kit.Camera ("Main Camera", 0, 0, 5, "MainCamera");
		GameObject intro = Kit.Make ("FBStartScene", null, 0, 0);
		FBStartSceneScript script = intro.AddComponent<FBStartSceneScript> ();
		script.hamsterGood = Kit.Make ("HamsterGood", null, 0, 0);
		Kit.Art (script.hamsterGood, 4, 4);
		script.hamsterEvil = Kit.Make ("HamsterEvil", null, 0, 0, 1);
		Kit.Art (script.hamsterEvil, 4, 4).color = new Color (1, 1, 1, 0);
	}
}

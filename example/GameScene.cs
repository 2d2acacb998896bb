// Scene 1, "s1": the game itself. This part builds the play field: cameras, the ball, the floor, the bubbles,
// backgrounds, effects, HUD texts; GameSceneMenus.cs builds the buttons and the groups they open.
using UnityEngine;

public static partial class GameScene
{
	public static void Build ()
	{
		Kit.Camera ("Main Camera", 0, 0, 5, "MainCamera");
		BuildMenus ();
	}
}

// Scene 1, "s1": the buttons of the game and the groups they open (pause, restart, high score, secret level),
// the ads object and the achievements manager.
using UnityEngine;

public static partial class GameScene
{
	static void BuildMenus ()
	{
	}
}

// The scenes of the build, in build order: 0 the intro, 1 the game, 2 the main menu, 3 the stargazers scene.
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll ()
	{
		Host.RegisterScene ("start", StartScene.Build);
		Host.RegisterScene ("s1", GameScene.Build);
		Host.RegisterScene ("main_menu", MainMenuScene.Build);
		Host.RegisterScene ("stargazers_scene", StargazersScene.Build);
	}
}
